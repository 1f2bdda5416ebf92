/*
 * A list of PrayerData together with a PdfUrl string.
 */
using System.Collections.Generic;

namespace Torreria.Models.Home
{
    public class AllData
    {
        public List<PrayerData> PrayerData { get; set; }
        public string PdfUrl { get; set; }
    }
}
