/*
 * A city name and id, together with its emirate code.
 */
namespace Torreria.Models.City
{
    public class Location
    {
        public string CityName { get; set; }
        public int CityId { get; set; }
        public int EmirateCode { get; set; }
    }

}
