/*
 * Plain prayer row as listed in AllData: the first ten fields of Prayer, without its SQLite key,
 * alarm tone, Ikama fields or computed time.
 */
namespace Torreria.Models.Home
{
    public class PrayerData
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
    }
}
