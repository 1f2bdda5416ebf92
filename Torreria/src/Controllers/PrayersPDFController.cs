/*
 * Contract for two prayer PDF requests, a plain one and a yearly one, sharing the same date type,
 * city, date, language and device parameters.
 */
using Torreria.Utils;
using System.Net.Http;
using Torreria.Models.Others;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface PrayersPDFController
    {
        void callPrayersPDFAPI(int date_type, int city_id, string g_date, string language_id, string device_id);

        void callPrayersYearlyPDFAPI(int date_type, int city_id, string g_date, string language_id, string device_id);
    }
}
