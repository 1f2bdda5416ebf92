/*
 * Represents one prayer time both as a JSON model and as an SQLite row, with display helpers that
 * are excluded from one or both. PrayerTimeDate combines the PGDate day and the PrayerTime clock
 * text into a single DateTime.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.Globalization;

namespace Torreria.Models.Home
{
    public class Prayer
    {
        /// <summary>
        /// PrayerTimeId is the SQLite primary key, so each stored row needs a distinct id.
        /// </summary>
        [PrimaryKey]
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
        public string PrayerWithIKamahId { get; set; }
        public bool IsIkamaEnable { get; set; }
        public int IkamaMinAfterPrayer { get; set; }

        /// <summary>
        /// Ignored by both JSON and SQLite, so the cell colour exists only in memory.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string CellColor { get; set; }

        [JsonIgnore]
        [Ignore]
        public string AutomationPropertyNameMain { get { return string.Format("{0} {1}", this.PrayerType, this.PrayerTime); } }

        /// <summary>
        /// Only JSON ignores Image and AutomationPropertyName; SQLite still maps them to columns.
        /// </summary>
        [JsonIgnore]
        public string Image { get; set; }

        [JsonIgnore]
        public string AutomationPropertyName { get; set; }
        public string SelectedPrayerTime { get; set; }
        public string AkamaMinutes { get; set; }
        public string SelectedAdhanSound { get; set; }

        public DateTime PrayerDateTime { get; set; }

        [JsonIgnore]
        public DateTime FinalDateTime { get; set; }

        /// <summary>
        /// An empty PGDate leaves the default DateTime, so the result is just a time of day on that
        /// base. A non-empty PGDate must match MM/dd/yyyy, or ParseExact throws a FormatException.
        /// </summary>
        [JsonIgnore]
        public DateTime PrayerTimeDate {
            get
            {
                DateTime myDate = new DateTime();
                TimeSpan ts = new TimeSpan();
                if (!string.IsNullOrEmpty(PGDate))
                {
                    myDate = DateTime.ParseExact(PGDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                }

                if (!string.IsNullOrEmpty(PrayerTime))
                {
                    // PrayerTime needs a colon followed by at least two characters: "5:07" gives
                    // 5:07, while "5:7" makes Substring throw.
                    string[] split = PrayerTime.Split(':');
                    // Only the first two characters after the colon are read as minutes; a twelve-hour
                    // marker after them (AM/PM, or ص/م in Arabic) sets the half of the day, so
                    // "05:30 PM" gives 17:30 and "12:10 AM" gives 0:10.
                    ts = new TimeSpan(Convert.ToInt16(split[0]), Convert.ToInt16(split[1].Substring(0, 2)), 0);
                    // The trimmed text after the minutes is the marker; "17:45" leaves it empty,
                    // so the 24-hour reading stands unchanged.
                    string marker = split[1].Substring(2).Trim();
                    if (marker == "AM" || marker == "PM" || marker == "ص" || marker == "م")
                        ts = new TimeSpan(ts.Hours % 12 + (marker == "PM" || marker == "م" ? 12 : 0), ts.Minutes, 0);
                }
                myDate = myDate + ts;

                return myDate;

            }
        }
    }
}
