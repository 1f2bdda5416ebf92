using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.App;
using FormsEssentials.Helper;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.FirebasePushNotification;
using Plugin.LatestVersion;
using PrayerPortal;
using Torreria.Host;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>Side menu, search, settings and language, info, chat, push messages, update and rating: driven as the host does, from Home with a saved city.</summary>
    public class SettingsInfoJobsTests
    {
        /// <summary>Leaves the app with the back key and starts it again from the launcher.</summary>
        static void Restart(Phone phone)
        {
            while (ActivityStack.Current != null) phone.Back();
            // Back is pressed until no activity is current, so Start launches a fresh app from the
            // launcher instead of resuming the old one.
            phone.Start();
        }

        /// <summary>
        /// Each call drains the events recorded so far, one per line. A later call sees only events
        /// raised after the previous take.
        /// </summary>
        static string Events(Phone phone) => string.Join("\n", phone.TakeEvents());

        [Fact]
        public void SideMenuAndTheLandscapeMenuOpenEachPage()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            phone.Tap("ic_menu");
            var menu = phone.Screen();
            Assert.Contains("-- menu --", menu);
            // A menu row must show a moon image from the Moon folder, some text and a whole
            // percentage, as in "(Moon/x.png) | text | 42%".
            Assert.Matches(@"\(Moon/\w+\.png\) \| .+ \| \d+%", menu);
            // The trailing newline checks that the version string ends its line, not just that it
            // appears somewhere.
            Assert.Contains(AppInfo.VersionString + "\n", menu);
            Assert.Contains(DateTime.Today.ToString("dd MMMM yyyy", CultureInfo.InvariantCulture), menu);
            foreach (var (item, page) in new[] { ("Mosques", "NearestMasjedPage"), ("Notifications", "NotificationPage"), ("Live Chat", "ChatPage"),
                ("Religious Holidays & Events", "ReligiousHolidaysEventsPage"), ("Quotes", "QuotesPage"), ("Torreria", "InfoPage"),
                ("Settings", "SettingsPage"), ("Islamic Calendar", "IslamicCalendarMenuPage"), ("Home", "HomePage") })
            {
                // Opening a page closes the menu, so the menu is reopened unless its marker is
                // still on screen.
                if (!phone.Screen().Contains("-- menu --")) phone.Tap("ic_menu");
                phone.Tap(item);
                Assert.StartsWith("== (" + page + ") ==", phone.Screen());
            }
            phone.Tap("ic_menu");
            // The moon row is tapped by its image path prefix, the same text the pattern above
            // matched.
            phone.Tap("Moon/");
            Assert.StartsWith("== (MoonlightPage) ==", phone.Screen());
            phone.Back();

            // In landscape the same menu must still open and navigate.
            phone.Turn(DeviceOrientations.Landscape);
            phone.Tap("ic_menu");
            phone.Tap("Quotes");
            Assert.StartsWith("== (QuotesPage) ==", phone.Screen());
            // Turns the device back to portrait, because the device is shared by every test.
            phone.Turn(DeviceOrientations.Portrait);
        }

        /// <summary>A page left, by the side menu or the back key, no longer hangs on the orientation source.</summary>
        [Fact]
        public void PagesLeftLetGoOfTheOrientationEvent()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            // Reflection reads the private delegate field behind the OrientationChanged event, so
            // the test can count subscribers directly.
            var field = typeof(Plugin.DeviceOrientation.DeviceOrientationImplementation).GetField("OrientationChanged", BindingFlags.NonPublic | BindingFlags.Instance);
            // An event with no subscribers has a null field, which counts as zero.
            int Handlers() => ((Delegate)field.GetValue(Plugin.DeviceOrientation.CrossDeviceOrientation.Current))?.GetInvocationList().Length ?? 0;
            var atHome = Handlers();
            phone.Tap("Fajr");
            phone.Tap(LocalizationResources.addprayer);
            // The turn happens while the prayer list is hidden behind the add-prayer page.
            phone.Turn(DeviceOrientations.Landscape);
            phone.Back();
            // A turn made while the prayer list was hidden is applied when it shows again: four a row.
            var shownAgain = phone.Screen();
            phone.Turn(DeviceOrientations.Portrait);
            // The screen captured before turning back to portrait must show the landscape layout.
            Assert.Matches(@"- \(ic_fajr\).*\(ic_asr\)", shownAgain);
            phone.Back();
            // Returning Home must leave exactly the subscriber count Home started with, so the
            // pages left have unsubscribed.
            Assert.Equal(atHome, Handlers());
            phone.Menu();
            phone.Tap("Torreria");
            var atInfo = Handlers();
            phone.Tap("About");
            phone.Back();
            // Visits every menu page, including Home twice in a row, and ends back on the info
            // page so the count can be compared with atInfo.
            foreach (var item in new[] { "Live Chat", "Quotes", "Islamic Calendar", "Notifications", "Moon/", "Mosques", "Religious Holidays & Events", "Settings", "Home", "Home", "Torreria" })
            {
                if (!phone.Screen().Contains("-- menu --")) phone.Menu();
                phone.Tap(item);
                // The moon page opens on top of the menu page, so it is closed with Back before
                // the next menu tap.
                if (item == "Moon/") phone.Back();
            }
            Assert.Equal(atInfo, Handlers());
        }

        [Fact]
        public void SearchFiltersTheFeaturesAndOpensTheOneTapped()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            phone.Tap("ic_search");
            // The query "cal" must keep Islamic Calendar and drop Quotes.
            phone.Type("Search", "cal");
            var found = phone.Screen();
            Assert.Contains("- Islamic Calendar", found);
            Assert.DoesNotContain("- Quotes", found);
            phone.Tap("Islamic Calendar");
            Assert.StartsWith("== (IslamicCalendarMenuPage) ==", phone.Screen());
        }

        /// <summary>A feature found by search is marked in the side menu, also where its search name differs from the menu's.</summary>
        [Fact]
        public void SearchMarksTheFeatureInTheSideMenu()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            phone.Tap("ic_search");
            phone.Type("Search", "about");
            phone.Tap("About Torreria");
            var master = (torvano.Pages.MainMasterPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;
            Assert.IsType<torvano.Pages.InfoPage>(master.Detail);
            // Single also fails if more or fewer than one menu item is selected. The selected item
            // carries the menu's title, not the search name "About Torreria".
            Assert.Equal(LocalizationResources.torreRia, ((torvano.Pages.SideMenu)master.Master).viewModel.SideMenuData.Single(x => x.IsSelected).Title);
        }

        [Fact]
        public void SettingsSaveTheClockAndOpenLocationLanguageHelpAndShare()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            // The finally block restores the language, which the Arabic part of this test changes.
            try
            {
                phone.Menu();
                phone.Tap("Settings");
                phone.Toggle("Use 24-hour format");
                // Saving is a web call, so the test waits for the success text, which may come
                // late.
                var saved = TestDevice.WaitFor(phone, LocalizationResources.settingsSuccess);
                Assert.True(saved.Contains(LocalizationResources.settingsSuccess), saved);
                Assert.Equal(12, Store.Device(CommonUtils.DeviceId).TimeFormat);
                phone.Tap("OK");
                // The notifications switch sends the status just chosen.
                new torvano.ViewModels.NotificationsViewViewModel().NotificationCheckedChange(false);
                TestDevice.WaitFor(phone, LocalizationResources.settingsSuccess);
                Assert.False(Store.Device(CommonUtils.DeviceId).Notify);
                phone.Tap("OK");
                phone.Tap("Change my location");
                Assert.StartsWith("== (CityChoicePage) ==", phone.Screen());
                phone.Back();
                phone.Tap("Help");
                Assert.StartsWith("== (TutorialPage) ==", phone.Screen());
                phone.Back();
                phone.Tap("Share the app");
                Assert.Contains("opened share: Share the app | https://play.google.com/store/apps/details?id=", Events(phone));
                phone.Menu();
                phone.Tap("Home");
                // The 12-hour clock shows on Home as a single-digit hour with AM.
                Assert.Matches(@"Fajr \| \d:\d\d AM", phone.Screen());

                phone.Menu();
                phone.Tap("Settings");
                phone.Tap("Language");
                phone.Tap("العربية");
                var home = phone.Screen();
                Assert.StartsWith("== (HomePage) ==", home);
                Assert.Contains("الفجر", home);
                Assert.Equal(FlowDirection.RightToLeft, Xamarin.Forms.Application.Current.MainPage.FlowDirection);
                // Waits out the side-menu page's delayed close before opening the menu again.
                phone.Wait(1.2);
                phone.Menu();
                // The menu date uses the ar-AE culture and sits on its own line.
                Assert.Contains("\n" + DateTime.Today.ToString("dd MMMM yyyy", new CultureInfo("ar-AE")) + "\n", phone.Screen());
                phone.Tap("الإعدادات");
                phone.Tap("تغيير موقعي");
                // The city list comes from a web call, so the test waits for it.
                Assert.Contains("- دبي", TestDevice.WaitFor(phone, "- دبي"));
            }
            finally
            {
                // The resource culture and flow direction are static, so they are restored here or
                // every later test would run right to left.
                LocalizationResources.Culture = new CultureInfo("en");
                FormsConstants.AppFlowDirection = FlowDirection.LeftToRight;
            }
        }

        [Fact]
        public void InfoShowsAboutAppsAndContactRows()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            phone.Menu();
            phone.Tap("Torreria");
            phone.Tap("About Torreria", 2);
            Assert.Contains("Prayers of the day", phone.Screen());
            phone.Back();
            phone.Tap("Torreria apps");
            phone.Tap("Charity");
            // The apps list opens the store entry of the tapped app by its market link.
            Assert.Contains("market://details?id=com.LinkDev.TORRERIA.app", Events(phone));
            phone.Back();
            phone.Tap("Contact Us");
            phone.Tap("General enquiries");
            phone.Tap("Hatta office");
            Assert.Contains("office3@contact.example", phone.Screen());
            phone.Tap("office3@contact.example");
            phone.Tap("+97140000010");
            phone.Tap("ic_facebook");
            // Events are taken once, so the mail, dialer and launcher events from the three taps
            // above are all checked together.
            var events = Events(phone);
            Assert.Contains("mailto:office3@contact.example", events);
            Assert.Contains("opened dialer: +97140000010", events);
            Assert.Contains("opened launcher: https://www.facebook.com/", events);
        }

        [Fact]
        public void ChatLoadsTheWebPageOfTheLanguage()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            phone.Menu();
            phone.Tap("Live Chat");
            var screen = phone.Screen();
            // The chat page loads the English widget URL, and no busy marker means loading has
            // finished.
            Assert.Contains("(web https://chat.portal.example/overlay-widget?param=YOUR_CHAT_WIDGET_KEY_EN", screen);
            Assert.DoesNotContain("(busy)", screen);
        }

        [Fact]
        public void PushTopicTokenAndOpenedMessage()
        {
            var phone = TestDevice.StartAtHome(firstLaunch: false);
            // The app subscribes to the general topic at start.
            Assert.Contains("general", CrossFirebasePushNotification.Current.SubscribedTopics);
            var before = Xamarin.Forms.Application.Current.MainPage;
            CrossFirebasePushNotification.Current.RaiseTokenRefresh("token-14");
            // The refreshed token is saved locally at once.
            Assert.Equal("token-14", Settings.FCMToken);
            phone.Push("Eid", "Eid Mubarak", opened: true);
            // An opened push message rebuilds the main page, then lands on Home.
            Assert.NotSame(before, Xamarin.Forms.Application.Current.MainPage);
            Assert.StartsWith("== (HomePage) ==", phone.Screen());
            TestDevice.Until(phone, () => Store.Device(CommonUtils.DeviceId).Token == "token-14");
            Assert.Equal("token-14", Store.Device(CommonUtils.DeviceId).Token);
        }

        [Fact]
        public void UpdateAlertThenRatingPopup()
        {
            // With rated false, the rating popup shows on the first start.
            var phone = TestDevice.StartAtHome(rated: false, firstLaunch: false);
            try
            {
                var first = phone.Screen();
                Assert.True(first.Contains("-- popup (AppRatingPopup) --"), first);
                phone.Tap("Remind me later");
                // Remind me later leaves the app unrated, so the popup can show again.
                Assert.False(Settings.AppRated);

                // A store version above the app's own triggers the update alert on the next start.
                phone.StoreVersion("99.0");
                Restart(phone);
                Assert.Contains(LocalizationResources.appNewVersionAvailable, phone.Screen());
                phone.Tap("Update");
                Assert.Contains("opened store:", Events(phone));
                // While the update alert is up, the rating popup is not shown.
                Assert.DoesNotContain("AppRatingPopup", phone.Screen());

                Restart(phone);
                phone.Tap("Later");
                phone.Tap("Rate the app", 2);
                Assert.Contains("opened launcher: https://play.google.com/", Events(phone));
                // Rating from the popup marks the app rated, so the next start shows no popup.
                Assert.True(Settings.AppRated);
                Restart(phone);
                phone.Tap("Later");
                Assert.DoesNotContain("AppRatingPopup", phone.Screen());

                Settings.AppRated = false;
                // With no store version there is no update alert, so the rating popup shows first.
                phone.StoreVersion(null);
                Restart(phone);
                phone.Tap("No, thanks");
                // Declining also counts as rated and stops the popup.
                Assert.True(Settings.AppRated);
                Restart(phone);
                Assert.DoesNotContain("AppRatingPopup", phone.Screen());
            }
            finally
            {
                // Clears the store version so later tests do not see an update alert.
                phone.StoreVersion(null);
            }
        }
    }
}
