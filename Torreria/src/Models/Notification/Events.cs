/*
 * One event for notification screens. It carries Hijri and Gregorian dates both as raw strings and
 * split into Day, MonthName and Year, along with display-ready text fields; Duration and DateType
 * are integers.
 */
namespace Torreria.Models.Notification
{
    public class Events
    {
        public int EventId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageURL { get; set; }
        public string HijriDate { get; set; }
        public string GeorgianDate { get; set; }
        public int Duration { get; set; }
        public int DateType { get; set; }
        public int Day { get; set; }
        public int Year { get; set; }
        public string MonthName { get; set; }
        public string Date { get; set; }
        public string DayOfDate { get; set; }
        public string HijariDate { get; set; }
        public string DayText { get; set; }
        public string HijariDay { get; set; }
    }
}
