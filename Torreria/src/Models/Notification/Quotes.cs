/*
 * One quote notification with its author, seen state and Hijri date parts, plus two read-only
 * texts built from its fields.
 */
using System;
using SQLite;

namespace Torreria.Models.Notification
{
    public class Quotes
    {
        public int QuoteId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool IsSeen { get; set; }
        public string SeenDate { get; set; }
        public string GeorgianDate { get; set; }
        public string ImageURL { get; set; }
        public string HijriDate { get; set; }
        public string Author { get; set; }
        public int Day { get; set; }
        public int Year { get; set; }
        public string MonthName { get; set; }
        /// <summary>
        /// Title and Description on separate lines, joined by the platform's newline.
        /// </summary>
        public string DisplayTitle
        {
            get
            {
                return Title + Environment.NewLine+Description;
            }
        }
        public string GeorgianDateText { get; set; }
        /// <summary>
        /// Day, MonthName and Year joined by single spaces; a null MonthName leaves two adjacent
        /// spaces, and an unset Day prints as 0.
        /// </summary>
        public string HijriDateText
        {
            get
            {
                return string.Format("{0} {1} {2}", Day, MonthName, Year);
            }
        }
    }

}
