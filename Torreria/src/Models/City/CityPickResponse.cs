/*
 * Wraps the list of CityPick entries under the data key.
 */
using System.Collections.Generic;

namespace Torreria.Models.City
{
    public class CityPickResponse
    {
        public List<CityPick> data { get; set; }
    }
}
