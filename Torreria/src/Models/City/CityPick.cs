/*
 * One city choice with its emirate and country ids and a nested list of SubCity entries.
 */
using System.Collections.Generic;

namespace Torreria.Models.City
{
    public class CityPick
    {
        public int CityId { get; set; }
        public int EmirateId { get; set; }
        public string CityName { get; set; }
        public int CountryId { get; set; }

        public List<SubCity> SubCities { get; set; }
    }
}
