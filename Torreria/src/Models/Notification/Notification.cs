using System;
using SQLite;

namespace Torreria.Models.Notification
{
    /// <summary>
    /// Notification row; properties marked Ignore are not stored as SQLite columns.
    /// </summary>
    public class Notification
    {
        public int NotificationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool IsSeen { get; set; }
        public string SeenDate { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// Both imageURL and ImageURL are mapped because they are separate keys; SQLite column
        /// names ignore case, so imageURL is stored under a column of its own name.
        /// </summary>
        [Column("imageURLKey")]
        public string imageURL { get; set; }
        public string EventId { get; set; }
        public string GeorgianDate { get; set; }
        public string HijriDate { get; set; }
        public int DateType { get; set; }
        public int QuoteId { get; set; }
        public int Duration { get; set; }
        public string ImageURL { get; set; }
        /// <summary>
        /// Display-only values are filled at runtime and are never persisted.
        /// </summary>
        [Ignore]
        public string DisPlayTitle { get; set; }
        [Ignore]
        public string EventHijriDate { get; set; }
        [Ignore]
        public string EventGregorianDate { get; set; }
        [Ignore]
        public string Image { get; set; }
    }
}
