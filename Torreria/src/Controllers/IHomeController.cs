/*
 * Contract for device login, for prayer times on a date, and for prayer times over the next days,
 * each keyed by city and user.
 */
namespace Torreria.Controllers
{
    public interface IHomeController
    {
        void callLoginAPI(string deviceId, string deviceToken, string deviceType, string city, string language);

        void callPrayerTimeAPI(string date, string language, string cityId, string userId);

        void callPrayerNextDaysAPI(string gpDate, string currentTime, string cityId, string langauage, string userId);
    }
}
