/*
 * Drives the whole app on a simulated phone, from first start through Home, the prayer list,
 * custom alarms, the adhan preview and the notification switch. It checks what reaches the screen,
 * Settings, the portal's Store and the Android alarm and notification managers. Launch resets the
 * test device and seeds Settings and the GPS position before starting the Phone, so each test
 * begins from a known state. Tests that change the culture, the language or the flow direction put
 * them back in finally blocks, because these are process-wide.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using FormsEssentials;
using FormsEssentials.Helper;
using PrayerPortal;
using Torreria.Host;
using Torreria.Models.Home;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>First start, city, Home, the prayer list, a custom alarm, the adhan sound and the notifications switch, driven as the host does.</summary>
    public class HomePrayerJobsTests
    {
        /// <summary>
        /// Settings are written before Phone.Start so the app reads them as it starts. A null city
        /// skips setting one, which leads to the language and tutorial screens. A null gps leaves
        /// the device with no position.
        /// </summary>
        static Phone Launch(Torreria.Models.City.Location city, Xamarin.Essentials.Location gps = null)
        {
            TestDevice.Reset();
            if (city != null) Settings.Location = city;
            Settings.AppRated = true;
            Settings.IsAppFirst = false;
            Geolocation.Current = gps;
            var phone = new Phone();
            phone.Start();
            phone.TakeEvents();
            return phone;
        }

        /// <summary>
        /// Saves Dubai, CityId 3, as the city and waits until Home is showing.
        /// </summary>
        static Phone Home()
        {
            var phone = Launch(new Torreria.Models.City.Location { CityId = 3, CityName = "Dubai" });
            TestDevice.WaitForHome(phone);
            return phone;
        }

        static Page Top() => Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last();

        /// <summary>
        /// The alarm service, whose Alarms list is checked against the Ids in
        /// Settings.LocalNotificationList as pending-intent request codes.
        /// </summary>
        static AlarmManager Alarms => (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);

        [Fact]
        public void LanguageThenTutorialLeadToTheCityChoice()
        {
            var phone = Launch(null);
            try
            {
                // Each language tap switches the flow direction and the screen text at once.
                // English switches them back before Arabic is chosen for good.
                phone.Tap("العربية");
                Assert.Equal(FlowDirection.RightToLeft, Top().FlowDirection);
                Assert.Contains("حدد اللغة", phone.Screen());
                phone.Tap("English");
                Assert.Equal(FlowDirection.LeftToRight, Top().FlowDirection);
                phone.Tap("العربية");
                // ic_arrow moves on to the tutorial, and two swipes and done lead to the city
                // choice.
                phone.Tap("ic_arrow");
                Assert.Contains("(TutorialPage)", phone.Screen());
                phone.Swipe();
                phone.Swipe();
                phone.Tap(LocalizationResources.done);
                Assert.Contains("(CityChoicePage)", phone.Screen());
                Assert.Equal(torvano.Models.AppLanguage.Arabic, Settings.SelectedLanguage.Language);
                // The cities come in the chosen language.
                Assert.Contains("- الشارقة", TestDevice.WaitFor(phone, "- الشارقة"));
            }
            finally
            {
                // The language and flow direction are static, so they are reset here for the tests
                // that follow.
                LocalizationResources.Culture = new CultureInfo("en");
                FormsConstants.AppFlowDirection = FlowDirection.LeftToRight;
            }
        }

        [Fact]
        public void TheCityIsFoundBySearchOrGpsAndSavedOnTheServer()
        {
            // The app resolves the position 25.35, 55.42 to Sharjah, which is shown checked once
            // the city list loads.
            var phone = Launch(null, new Xamarin.Essentials.Location(25.35, 55.42));
            phone.Tap("ic_arrow");
            phone.Tap(LocalizationResources.skip);
            Assert.Contains("Sharjah | (ic_checked)", TestDevice.WaitFor(phone, "Sharjah | (ic_checked)"));
            // Searching for hat filters the list, so Al Ain drops out and Hatta can be tapped.
            phone.Type(LocalizationResources.search, "hat");
            Assert.DoesNotContain("Al Ain", phone.Screen());
            phone.Tap("Hatta");
            // The device loses its fix, else Home follows the GPS city.
            Geolocation.Current = null;
            phone.Tap("ic_round_back");
            Assert.Contains("(HomePage)", TestDevice.WaitFor(phone, "(HomePage)"));
            // Hatta's id, 4, is saved both in Settings and on the portal under this device's id.
            Assert.Equal(4, Settings.Location.CityId);
            Assert.Equal(4, Store.Device(CommonUtils.DeviceId).CityId);

            // Tapping the city on Home reopens the list with the saved Hatta checked.
            phone.Tap("Hatta");
            Assert.Contains("Hatta | (ic_checked)", TestDevice.WaitFor(phone, "Hatta | (ic_checked)"));

            // A fix that comes after the page opened is found when the list is pulled down, on a
            // phone whose numbers have another decimal mark too.
            Geolocation.Current = new Xamarin.Essentials.Location(25.35, 55.42);
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                // BeginRefresh stands for the pull-down, which looks up the GPS city again and
                // checks Sharjah.
                Top().FindDescendant<ListView>().BeginRefresh();
                Assert.Contains("Sharjah | (ic_checked)", TestDevice.WaitFor(phone, "Sharjah | (ic_checked)"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HomeShowsTheDayOfTheSavedCityAndSchedulesItsAlarms()
        {
            var phone = Launch(new Torreria.Models.City.Location { CityId = 3, CityName = "Dubai" }, new Xamarin.Essentials.Location(25.2, 55.27));
            // The view model is reached through the main NavigationPage, its MainMasterPage and
            // the Detail page's BindingContext.
            var vm = (HomeViewModel)((MainMasterPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage).Detail.BindingContext;
            // The day, the quote, the nearest mosque and the alarms come by separate web calls.
            TestDevice.Until(phone, () => Regex.IsMatch(phone.Screen(), @"\n\d+ [\w ]+ 14\d\d \|") && Store.Quotes.Any(q => phone.Screen().Contains(q.DescEn))
                && !string.IsNullOrEmpty(vm.MosqueName) && Settings.LocalNotificationList.Any());
            // The wait above ends only when the dated line, a server quote, a mosque name and at
            // least one stored notification are all present, so one snapshot serves the checks
            // below.
            var screen = phone.Screen();
            // Exactly one prayer is marked next, and its type and time follow the city name on the
            // screen.
            var next = Assert.Single(vm.Prayers, p => p.IsNextPrayer);
            Assert.Contains("Dubai\n" + next.PrayerType + "\n" + next.PrayerTime + "\n", screen);
            // The date line gives a day number, a month name and a year of the form 14xx, then
            // today's Gregorian date as dd MMMM yyyy.
            Assert.Matches(@"\n\d+ [\w ]+ 14\d\d \| " + DateTime.Now.ToString("dd MMMM yyyy") + "\n", screen);
            Assert.Matches(@"Fajr \| \d\d:\d\d\n", screen);
            // The server's quote of the day changes with the date.
            Assert.Contains(Store.Quotes, q => screen.Contains(q.DescEn));
            Assert.Contains(vm.MosqueName + " | " + vm.MosqueDistance, screen);
            // RemainingTime counts down, so it has changed after 1.5 seconds of device time.
            var left = vm.RemainingTime;
            phone.Wait(1.5);
            Assert.NotEqual(left, vm.RemainingTime);
            // Today's prayers are stored locally, with PGDate written as MM/dd/yyyy in the
            // invariant culture.
            Assert.Contains(DataManager<Prayer>.Instance.GetAll(), p => p.PGDate == DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
            Assert.NotEmpty(Settings.LocalNotificationList);
            // Each stored notification has an Android alarm whose request code is its Id.
            Assert.All(Settings.LocalNotificationList, n => Assert.Contains(Alarms.Alarms, a => a.Operation.RequestCode == n.Id));

            // With 12-hour time, Fajr shows a one-digit hour and AM.
            Settings.IS24Hour = false;
            // The day name from the first load, compared again after ar-SA is set.
            string hijriDay = vm.Name;
            // A device culture with no AM/PM designators still finds a prayer to come, not one past.
            var culture = CultureInfo.CurrentCulture;
            // GetCultureInfo returns a read-only culture, so it is cloned before the AM and PM
            // designators are emptied.
            var noAmPm = (CultureInfo)CultureInfo.GetCultureInfo("en-US").Clone();
            noAmPm.DateTimeFormat.AMDesignator = noAmPm.DateTimeFormat.PMDesignator = "";
            CultureInfo.CurrentCulture = noAmPm;
            try
            {
                // Going back to Home through the menu gives a new view model, so it is fetched
                // again.
                phone.Menu();
                phone.Tap(LocalizationResources.home);
                Assert.Matches(@"Fajr \| \d:\d\d AM\n", phone.Screen());
                vm = (HomeViewModel)((MainMasterPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage).Detail.BindingContext;
                // The next prayer may be at most a minute in the past, which allows for the moment
                // it was picked.
                Assert.True(vm.Prayers.Single(p => p.IsNextPrayer).PrayerDateTime > DateTime.Now.AddMinutes(-1));
                // A device on the Hijri calendar still asks for the day by its Gregorian date.
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                phone.Menu();
                phone.Tap(LocalizationResources.home);
                vm = (HomeViewModel)((MainMasterPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage).Detail.BindingContext;
                Assert.True(TestDevice.Until(phone, () => vm.Name == hijriDay && phone.Screen().Contains("Fajr |")), phone.Screen());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ThePrayerListHoldsTodayAlJumuahAndTheAddTile()
        {
            var phone = Home();
            phone.Tap("Fajr");
            var screen = phone.Screen();
            Assert.Contains("(PrayerPage)", screen);
            foreach (var name in new[] { "Fajr", "Sunrise", "Dhuhr", "Asr", "Maghrib", "Isha" })
                Assert.Matches(name + @" \| \d\d:\d\d", screen);
            Assert.Contains(LocalizationResources.AlJumuah + " | 13:15", screen);
            Assert.Contains(LocalizationResources.addprayer, screen);
            // Settings.SelectedPrayerTime holds six entries, as many as the daily names checked
            // above.
            Assert.Equal(6, Settings.SelectedPrayerTime.Count);
        }

        [Fact]
        public void ACustomAlarmIsSavedAndJoinsHomesList()
        {
            var phone = Home();
            phone.Tap("Fajr");
            phone.Tap(LocalizationResources.addprayer);
            // Saving before a type is chosen opens a dialog. The text after the last dialog marker
            // is that dialog, and it asks for the type.
            phone.Tap(LocalizationResources.save);
            Assert.Contains(LocalizationResources.selectPrayerType, phone.Screen().Split("-- dialog --").Last());
            phone.Tap(LocalizationResources.ok);
            // ic_down opens the type list, and choosing other asks for a name in enterPrayerType.
            phone.Tap("ic_down");
            phone.Tap(LocalizationResources.other);
            phone.Type(LocalizationResources.enterPrayerType, "Eclipse prayer");
            // With the reminder toggled and the time set to 23:40, saving shows the added alert,
            // and ok returns to Home, where the new row is listed.
            phone.Toggle(LocalizationResources.alarmReminder);
            phone.PickTime(new TimeSpan(23, 40, 0));
            phone.Tap(LocalizationResources.save);
            Assert.Contains(LocalizationResources.addPrayerAlert, phone.Screen());
            phone.Tap(LocalizationResources.ok);
            Assert.Contains("(HomePage)", phone.Screen());
            Assert.Contains("Eclipse prayer | 23:40", phone.Screen());
            // The portal stores the alarm under this user with sound 2.
            Assert.Contains(Store.Alarms, a => a.User == Settings.UserId && a.Text == "Eclipse prayer" && a.Sound == "2");
            // Its reminder was switched off: no alarm rings for it.
            var row = DataManager<Prayer>.Instance.GetAll().Single(p => p.PrayerType == "Eclipse prayer");
            // PrayerTimeId links the local row to notifications, and no notification carries it.
            Assert.DoesNotContain(Settings.LocalNotificationList, n => n.PrayerTimeId == row.PrayerTimeId);

            // A type whose name holds "Other" also asks for the prayer's own name, and saves that.
            var others = new TypeRow(12, "Other prayers", "صلوات أخرى", "Write its name.", "اكتب اسمها.", null, null);
            // The extra type is added only for this part and removed in finally, so other tests
            // see the usual types.
            Store.Types.Add(others);
            try
            {
                phone.Tap("Fajr");
                phone.Tap(LocalizationResources.addprayer);
                phone.Tap("ic_down");
                phone.Tap("Other prayers");
                phone.Tap(LocalizationResources.save);
                Assert.Contains(LocalizationResources.enterPrayerType, phone.Screen().Split("-- dialog --").Last());
                phone.Tap(LocalizationResources.ok);
                phone.Type(LocalizationResources.enterPrayerType, "Rain prayer");
                phone.Tap(LocalizationResources.save);
                Assert.Contains(Store.Alarms, a => a.User == Settings.UserId && a.Text == "Rain prayer");
            }
            finally
            {
                Store.Types.Remove(others);
            }
        }

        [Fact]
        public void TheChosenAdhanPlaysAsPreviewAndRingsAtTheNextAlarm()
        {
            var phone = Home();
            phone.Tap("Fajr");
            phone.Tap("Asr");
            phone.Tap("play.png", 3);
            // The preview plays azan.mp3 as a device sound event, and ic_stop stops the same file.
            Assert.Contains("opened sound: play azan.mp3", phone.TakeEvents());
            phone.Tap("ic_stop.png");
            Assert.Contains("opened sound: stop azan.mp3", phone.TakeEvents());
            // After adhan is tapped, sound 3 is selected in the view model and saved on the Asr
            // entry, PrayerTypeId 4, in Settings.
            phone.Tap(LocalizationResources.adhan);
            var vm = (EditPrayerViewModel)Top().BindingContext;
            Assert.Equal("3", vm.ListData.Single(x => x.IsSelected).SoundId);
            Assert.Equal("3", Settings.SelectedPrayerTime.Single(p => p.PrayerTypeId == 4).SoundId);

            // Takes the earliest Asr alarm among those of stored notifications, found by the
            // PrayerTypeId tag in the intent's LocalNotification extra.
            var asr = Alarms.Alarms.Where(a => Settings.LocalNotificationList.Any(n => n.Id == a.Operation.RequestCode))
                .Where(a => a.Operation.Intent.GetStringExtra("LocalNotification").Contains("<PrayerTypeId>4</PrayerTypeId>"))
                .OrderBy(a => a.TriggerAtMillis).First();
            // Advancing the clock by the gap to its trigger rings it. The posted notification uses
            // the channel for sound 3, whose sound is the raw azan resource.
            phone.Advance(TimeSpan.FromMilliseconds(asr.TriggerAtMillis - Android.OS.SystemClock.CurrentTimeMillis));
            var manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            var rung = manager.Posted.Last(p => p.Notification.Text.Contains("Asr")).Notification;
            Assert.Equal("TORRERIA-Notification-3", rung.ChannelId);
            Assert.EndsWith("/raw/azan", manager.GetNotificationChannel(rung.ChannelId).Sound.ToString());
        }

        [Fact]
        public void NotificationsOffRemovesTheAlarmsAndOnSchedulesThemAgain()
        {
            var phone = Home();
            // The notification ids before switching off, kept to check that their alarms go.
            var scheduled = Settings.LocalNotificationList.Select(n => n.Id).ToList();
            Assert.NotEmpty(scheduled);
            // The side menu is forced shut a second after Home appears.
            phone.Wait(1.1);
            phone.Menu();
            phone.Tap(LocalizationResources.notification);
            // The switch labelled 1 turns notifications off, which clears the setting, the stored
            // list and their Android alarms.
            phone.Toggle("1");
            Assert.False(Settings.IsNotificationEnable);
            Assert.Empty(Settings.LocalNotificationList);
            Assert.DoesNotContain(Alarms.Alarms, a => scheduled.Contains(a.Operation.RequestCode));
            // Switching back on schedules the alarms again and shows the power-saving note. Its ok
            // leads to the battery-optimisation request.
            phone.Toggle("1");
            Assert.NotEmpty(Settings.LocalNotificationList);
            Assert.Contains(LocalizationResources.powerSavingModeDec, phone.Screen());
            phone.Tap(LocalizationResources.ok);
            Assert.Contains(phone.TakeEvents(), e => e.Contains("REQUEST_IGNORE_BATTERY_OPTIMIZATIONS"));
        }
    }
}
