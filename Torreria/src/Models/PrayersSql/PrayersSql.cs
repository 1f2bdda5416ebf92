/*
 * Holds prayer rows with the same first twelve fields as Prayer but no SQLite attributes;
 * SqlitePrayerRoot wraps a list of them under SqlModel.
 */
using System.Collections.Generic;

namespace Torreria.Models.PrayersSql
{
    public class PrayersSql
    {
        public int PrayerTimeId { get; set; }
        public int PrayerTypeId { get; set; }
        public string PrayerType { get; set; }
        public string PGDate { get; set; }
        public string PHDate { get; set; }
        public bool IsActive { get; set; }
        public string SunriseTime { get; set; }
        public string PrayerTime { get; set; }
        public string IsUserAlaram { get; set; }
        public string SoundId { get; set; }
        public int NotificationToneId { get; set; }
        public bool IsNextPrayer { get; set; }
    }

    public class SqlitePrayerRoot
    {
        public List<PrayersSql> SqlModel { get; set; }

    }
}
