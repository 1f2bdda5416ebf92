/*
 * Keeps one shared list of six prayer notification entries. The static constructor builds it once,
 * with ids 1 to 6 in daily order, Sunrise included at id 2, and every IsTrue flag set.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace torvano.Models
{
    public static class ListPrayers
    {
        /// <summary>
        /// This is a public mutable static field, so any caller that toggles IsTrue or edits the
        /// list changes what every other reader sees.
        /// </summary>
        public static List<PrayerNotificationModel> ListPrayerNotificationModels;
        static ListPrayers()
        {
            ListPrayerNotificationModels = new List<PrayerNotificationModel>();
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 1, NameEn = "Fajr", NameAr = "الفجر", IsTrue = true });
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 2, NameAr = "الشروق" , NameEn = "Sunrise", IsTrue = true });
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 3, NameEn = "Dhuhr", NameAr = "الظهر", IsTrue = true });
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 4, NameEn = "Asr", NameAr = "العصر", IsTrue = true });
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 5, NameEn = "Maghrib", NameAr = "المغرب", IsTrue = true });
            ListPrayerNotificationModels.Add(new PrayerNotificationModel() { Id = 6, NameEn = "Isha", NameAr = "العشاء", IsTrue = true });
        }
    }
}
