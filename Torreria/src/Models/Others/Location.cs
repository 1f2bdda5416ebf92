/*
 * City name and id, without the emirate code that City.Location carries.
 */
namespace Torreria.Models.Others
{
    public class Location
    {
        public string CityName { get; set; }
        public int CityId { get; set; }
    }
}
