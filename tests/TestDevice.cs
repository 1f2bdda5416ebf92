using Android.App;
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

        /// <summary>Home's day comes by a chain of web calls; a test on Home waits for its prayer strip.</summary>
        public static void WaitForHome(Phone phone) => WaitFor(phone, "Fajr |");

        /// <summary>Waits, ten seconds at most, for the text to show: an answer may come after the app looked idle.</summary>
        public static string WaitFor(Phone phone, string text)
        {
            for (int i = 0; i < 100 && !phone.Screen().Contains(text); i++) phone.Wait(0.1);
            return phone.Screen();
        }
    }
}
