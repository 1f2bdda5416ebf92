/*
 * Callbacks for device login, prayer times for a date and prayer times for the next days, where
 * each request has a success method and a failure method taking a message.
 */
using System.Collections.Generic;
using Torreria.Models.Home;

namespace Torreria.Views
{
    public interface IHome
    {
        void onLoginSuccess(LoginModel loginModel);

        void onLoginFailure(string message);

        void onPrayerTimeSuccess(List<Prayer> prayerTime);

        void onPrayerTimeFailure(string message);

        void onPrayerNextDaysSuccess(List<Prayer> prayerNextDays);

        void onPrayerNextDaysFailure(string message);
    }
}
