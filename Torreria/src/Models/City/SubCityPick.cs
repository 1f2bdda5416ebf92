/*
 * One selectable sub-city; its latitude and longitude are kept as strings, not numbers.
 */
namespace Torreria.Models.City
{
    public class SubCityPick
    {
        public int CityId { get; set; }
        public string CityName { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public int CountryId { get; set; }
    }
}
