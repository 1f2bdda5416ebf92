/*
 * Shapes the Islamic calendar response: an envelope with code and message around one
 * IslamicCalendarModel. That model bundles prayers, events, quotes and moon phases with the Hijri
 * date parts, a PDF link and the next day's Fajr time.
 */
using System;
using System.Collections.Generic;
using Torreria.Models.Home;
using Torreria.Models.PrayerGraph;

namespace Torreria.Models.IslamicCalendar
{
    /// <summary>
    /// One calendar occasion with its Gregorian date, Hijri date and duration as strings.
    /// </summary>
    public class EventsData
    {
        public string GDate { get; set; }
        public string Duration { get; set; }
        public string OccationName { get; set; }
        public string HDate { get; set; }
    }

    public class IslamicCalendarModel
    {
        /// <summary>
        /// PrayerData here reuses Prayer, so each entry also carries the SQLite and computed-time
        /// members.
        /// </summary>
        public List<Prayer> PrayerData { get; set; }
        public List<EventsData> EventsData { get; set; }
        public List<QuoteData> QuoteData { get; set; }
        public List<MoonData> MoonData { get; set; }
        public string HijriDate { get; set; }
        public string Day { get; set; }
        public string Year { get; set; }
        public string MonthName { get; set; }
        public string PdfUrl { get; set; }
        public string NextDayFajr { get; set; }
    }

    public class IslamicCalendarResponse
    {
        public int code { get; set; }
        public string message { get; set; }
        public IslamicCalendarModel data { get; set; }
    }

    public class QuoteData
    {
        public int QuoteId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string GDate { get; set; }
        public string HDate { get; set; }
        public string Author { get; set; }
        public string Type { get; set; }
    }
}
