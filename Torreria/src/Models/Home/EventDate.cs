/*
 * An event's Gregorian date, Hijri date and duration, all kept as strings.
 */
namespace Torreria.Models.Home
{
    public class EventDate
    {
        public string GDate { get; set; }
        public string Duration { get; set; }
        public string PDurationHDate { get; set; }
        public string HDate { get; set; }
    }
}
