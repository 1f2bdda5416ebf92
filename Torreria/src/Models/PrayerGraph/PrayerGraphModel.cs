/*
 * Feeds the prayer graph: SunData groups lists of Prayer under a date string, and MoonData rows
 * describe each day's moon phase.
 */
using SQLite;
using System.Collections.Generic;

namespace Torreria.Models.PrayerGraph
{
    public class MoonData {
        /// <summary>
        /// MoonGDate is the SQLite primary key, so each Gregorian date holds only one moon row.
        /// </summary>
        [PrimaryKey]
        public string MoonGDate { get; set; }
        public string MoonImage { get; set; }
        public string MoonPercentage { get; set; }
        public string MoonName { get; set; }
        public string WeekDay { get; set; }
        public string HijriDate { get; set; }
        public bool isSelected { get; set; }
        public string MoonRise { get; set; }
        public string MoonSet { get; set; }
    }
    public class PrayerGraphModel
    {
        public List<SunData> SunData { get; set; }
        public List<MoonData> MoonData { get; set; }
    }

    public class SunData
    {
        public string PrayerDateFinal { get; set; }
        public List<Home.Prayer> PrayerData { get; set; }
    }
}
