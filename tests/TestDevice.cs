using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Torreria.Host;
using torvano.Helpers;

namespace Torreria.Tests
{
    /// <summary>
    /// The one device the tests share. Each test starts on it as on a fresh install: the last test's
    /// app first gets its web answers, then it and its queued work and timers are gone, and the
    /// settings are cleared; else a late answer of that app could save a city into the next test.
    /// </summary>
    static class TestDevice
    {
        public static void Reset()
        {
            Portal.EnsureStarted();
            new Phone().Settle(5);
            ActivityStack.Reset();
            MainLoop.Clear();
            Settings.ClearEverything();
        }

        /// <summary>
        /// Home of a fresh app with Dubai saved, in Dubai, with no alarm left from before. The side-menu
        /// page shuts its menu once more a second after it starts, so that second is waited out too.
        /// </summary>
        public static Phone StartAtHome(bool rated = true, bool firstLaunch = true)
        {
            Reset();
            var alarms = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
            foreach (var a in alarms.Alarms) alarms.Cancel(a.Operation);
            Settings.Location = new Torreria.Models.City.Location { CityName = "Dubai", CityId = 1 };
            Settings.AppRated = rated;
            Settings.IsAppFirst = firstLaunch;
            Xamarin.Essentials.Geolocation.Current = new Xamarin.Essentials.Location(25.2, 55.27);
            var phone = new Phone();
            phone.Start();
            WaitForHome(phone);
            phone.Wait(1.2);
            phone.TakeEvents();
            return phone;
        }

        /// <summary>Home's day comes by a chain of web calls; a test on Home waits for its prayer strip, and the alarms set just after it shows.</summary>
        public static void WaitForHome(Phone phone) => Until(phone, () => phone.Screen().Contains("Fajr |") && Settings.LocalNotificationList.Any());

        /// <summary>Waits, twenty seconds at most, for the text to show: an answer may come after the app looked idle.</summary>
        public static string WaitFor(Phone phone, string text)
        {
            Until(phone, () => phone.Screen().Contains(text));
            return phone.Screen();
        }

        /// <summary>Runs the phone, twenty seconds at most, until done; on a busy machine web answers may come after a tap has settled.</summary>
        public static bool Until(Phone phone, Func<bool> done)
        {
            for (int i = 0; i < 200; i++)
            {
                if (done()) return true;
                phone.Wait(0.1);
            }
            return done();
        }
    }
}
