/*
 * Wraps the list of SubCityPick entries under the data key.
 */
using System.Collections.Generic;

namespace Torreria.Models.City
{
    public class SubCityPickResponse
    {
        public List<SubCityPick> data { get; set; }
    }
}
