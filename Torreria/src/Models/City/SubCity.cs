/*
 * One sub-city with its id, name, emirate code and country id.
 */
namespace Torreria.Models.City
{
    public class SubCity
    {
        public int CityId { get; set; }
        public string CityName { get; set; }
        public int EmirateCode { get; set; }
        public int CountryId { get; set; }
    }
}
