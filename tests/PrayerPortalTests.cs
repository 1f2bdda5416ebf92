using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torreria.ControllerImpl;
using Torreria.Models.AddPrayer;
using Torreria.Models.Home;
using Torreria.Models.IslamicCalendar;
using Torreria.Views;
using Xamarin.Essentials;
using Xunit;
using MosqueModel = Torreria.Models.Mosque.Mosque;

namespace Torreria.Tests
{
    /// <summary>The portal's rules, reached through the core's own controllers as the app calls them.</summary>
    public class PrayerPortalTests
    {
        /// <summary>One view for the controllers used here: the first answer, data on success or the message on failure.</summary>
        class Reply : IHome, IAddPrayer, IMosque, ILocation, IIslamicCalendar
        {
            public readonly TaskCompletionSource<object> Done = new TaskCompletionSource<object>();
            void Set(object o) => Done.TrySetResult(o);
            public void onLoginSuccess(LoginModel loginModel) => Set(loginModel);
            public void onLoginFailure(string message) => Set(message);
            public void onPrayerTimeSuccess(List<Prayer> prayerTime) => Set(prayerTime);
            public void onPrayerTimeFailure(string message) => Set(message);
            public void onPrayerNextDaysSuccess(List<Prayer> prayerNextDays) => Set(prayerNextDays);
            public void onPrayerNextDaysFailure(string message) => Set(message);
            public void onAddCustomPrayerSuccess(List<Prayer> prayerTime) => Set(prayerTime);
            public void onAddCustomPrayerFailure(string message) => Set(message);
            public void onPrayerTypeSuccess(List<PrayerType> prayerType) => Set(prayerType);
            public void onPrayerTypeFailure(string message) => Set(message);
            public void onNearByMosqueSuccess(List<MosqueModel> mosqueModel) => Set(mosqueModel);
            public void onNearByMosqueFailure(string message) => Set(message);
            public void onLocationDetectionSuccess(Models.City.Location locationModel) => Set(locationModel);
            public void onLocatoinDetectionFailure(string message) => Set(message);
            public void calendarDetailApiSuccess(IslamicCalendarModel calendaeDetail) => Set(calendaeDetail);
            public void calendarDetailApiFailure(string message) => Set(message);
        }

        public PrayerPortalTests() => Portal.EnsureStarted();

        static async Task<IslamicCalendarModel> Calendar(string date, string language, string city, string user)
        {
            var reply = new Reply();
            new IslamicCalendarControllerImpl(reply).callCalendarDetailAPI(date, language, city, user);
            return Assert.IsType<IslamicCalendarModel>(await reply.Done.Task);
        }

        [Fact]
        public async Task PrayersComeInOrderEveryDayInTwoCities()
        {
            // Dubai (UTC+4) and Makkah (UTC+3): both keep Dhuhr near noon by their own clocks.
            foreach (var city in new[] { "3", "7" })
            {
                var data = await Calendar("2026-06-21", "en", city, "");
                var days = data.PrayerData.GroupBy(p => p.PGDate).ToList();
                Assert.Equal(9, days.Count);
                foreach (var day in days)
                {
                    var times = day.OrderBy(p => p.PrayerTypeId).Select(p => p.PrayerTime).ToList();
                    Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, day.Select(p => p.PrayerTypeId).OrderBy(i => i));
                    Assert.True(times.Zip(times.Skip(1), (a, b) => string.CompareOrdinal(a, b) < 0).All(x => x), city + " " + day.Key + ": " + string.Join(" ", times));
                    Assert.StartsWith("12:", times[2]);
                }
            }
        }

        [Fact]
        public async Task KnownDateHasItsHijriDateInBothLanguages()
        {
            var en = await Calendar("2024-03-11", "en", "3", "");
            Assert.Equal(("1", "Ramadan", "1445"), (en.Day, en.MonthName, en.Year));
            Assert.Equal("رمضان", (await Calendar("2024-03-11", "ar", "3", "")).MonthName);
        }

        [Fact]
        public async Task DetectsTheNearestCity()
        {
            Geolocation.Current = new Location(25.30, 55.40);
            var reply = new Reply();
            new LocationDetectionControllerImpl(reply).callLocationDetectionAPI("", "", "en");
            var location = Assert.IsType<Models.City.Location>(await reply.Done.Task);
            Assert.Equal((5, "Sharjah", 103), (location.CityId, location.CityName, location.EmirateCode));
        }

        [Fact]
        public async Task MosquesWithinTheRadiusComeNearestFirstUntilAnEmptyPage()
        {
            var found = new List<MosqueModel>();
            int page = 1;
            for (; ; page++)
            {
                Geolocation.Current = new Location(25.2048, 55.2708);
                var reply = new Reply();
                new MosqueControllerImpl(reply).callNearByMosqueAPI("", "", 15, page, false, false, 0, "en");
                var rows = Assert.IsType<List<MosqueModel>>(await reply.Done.Task);
                if (rows.Count == 0) break;
                found.AddRange(rows);
            }
            Assert.Equal(3, page);
            Assert.Equal(new[] { 2, 3, 4, 5 }, found.Select(m => m.MosqueId));
            var km = found.Select(m => double.Parse(m.Distance, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            Assert.Equal(km.OrderBy(d => d), km);
            Assert.All(km, d => Assert.InRange(d, 0, 15));
        }

        [Fact]
        public async Task AddedAlarmAppearsInItsDay()
        {
            var login = new Reply();
            new HomeControllerImpl(login).callLoginAPI("alarm-device", "1234567", "Android", "3", "en");
            var user = Assert.IsType<LoginModel>(await login.Done.Task).UserId;
            var add = new Reply();
            new AddPrayerControllerImps(add).callAddPrayerAPI(user, "06/22/2026", "21:15", "Tahajjud", "en", "1", "insert", "8", "", "1");
            Assert.IsType<List<Prayer>>(await add.Done.Task);

            var data = await Calendar("2026-06-21", "en", "3", user);
            var alarm = Assert.Single(data.PrayerData, p => p.PrayerTypeId == 8);
            Assert.Equal(("06/22/2026", "21:15", "Tahajjud"), (alarm.PGDate, alarm.PrayerTime, alarm.PrayerType));
            Assert.Equal(data.PrayerData.Count, data.PrayerData.Select(p => p.PrayerTimeId).Distinct().Count());
        }
    }
}
