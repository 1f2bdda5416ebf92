/*
 * Tests the Islamic calendar, the timetable PDF, the holidays and quotes lists and the moon page
 * by driving a simulated phone from Home with a saved city. Every test starts with
 * TestDevice.StartAtHome, moves by tapping visible text or icon names, and checks the rendered
 * screen text, the view models, or the event log read by TakeEvents. Top, OpenMenu and OpenedWith
 * are shared helpers for reading the page, opening the menu reliably and waiting for a file or
 * share to open. Any test that changes the network, the orientation or CurrentCulture puts it back
 * in a finally block, so the next test starts from the defaults.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Plugin.DeviceOrientation.Abstractions;
using Torreria.Host;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>The Islamic calendar, timetable PDF, events, quotes and moon jobs, driven as the host does, from Home with a saved city.</summary>
    public class CalendarJobsTests
    {
        /// <summary>The page on show: a pushed page, else the side-menu page's detail.</summary>
        static Page Top()
        {
            // The cast requires the application's MainPage to be a NavigationPage; any other root
            // throws InvalidCastException.
            var page = ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;
            // When the side-menu page is current, its Detail is what the user sees, so that page
            // is returned in its place.
            return page is MainMasterPage master ? master.Detail : page;
        }

        /// <summary>Opens the side menu, again if its own start-up timer (a second after it is made) shut it.</summary>
        static void OpenMenu(Phone phone) => TestDevice.Until(phone, () =>
        {
            // Menu is pressed only when the menu marker is missing, so a menu that is already open
            // is left alone. The check after it makes Until retry if the menu shuts again.
            if (!phone.Screen().Contains("-- menu --")) phone.Menu();
            return phone.Screen().Contains("-- menu --");
        });

        static string OpenedWith(Phone phone, string text)
        {
            string found = null;
            // The lambda stores the first matching "opened" event in found. If Until returns
            // without a match, found stays null and the caller's assertion fails.
            TestDevice.Until(phone, () => (found = phone.TakeEvents().FirstOrDefault(e => e.StartsWith("opened") && e.Contains(text))) != null);
            return found;
        }

        [Fact]
        public void CalendarShowsTheDaysHijriDatePrayersEventAndQuoteInBothOrientations()
        {
            var phone = TestDevice.StartAtHome();
            try
            {
                phone.Tap(((HomeViewModel)Top().BindingContext).Time);
                phone.PickDate(new DateTime(2027, 1, 5));
                // The event and the Hijri header load asynchronously, so the test waits for both.
                // The screen text is passed as the failure message.
                Assert.True(TestDevice.Until(phone, () => phone.Screen().Contains("Isra and Mi'raj") && phone.Screen().Contains("27 Rajab 1448 | January 2027")), phone.Screen());
                var screen = phone.Screen();
                Assert.Contains("(IslamicCalendarPage)", screen);
                Assert.Contains("27 Rajab 1448 | January 2027", screen);
                // Any two-digit hh:mm time is accepted, because the prayer time depends on the
                // saved city.
                Assert.Matches(@"\(ic_fajr\) \| \d\d:\d\d \| Fajr", screen);
                Assert.Contains("Isra and Mi'raj", screen);
                var quote = ((IslamicCalendarViewModel)Top().BindingContext).QuotesData[0].Title;
                // If the first quote were the no-quotes error text, the quotes never loaded and
                // the next assertion would pass for the wrong reason.
                Assert.NotEqual(LocalizationResources.errorNoQuotes, quote);
                Assert.Contains(quote, screen);

                phone.Turn(DeviceOrientations.Landscape);
                Assert.True(Top().FindByName<View>("landscapeView").IsVisible);
                Assert.Contains("27 Rajab 1448 | January 2027", phone.Screen());
                Assert.Contains("Tue, 05 Jan 2027", phone.Screen());
                phone.Turn(DeviceOrientations.Portrait);

                // A device on the Hijri calendar still asks for the day by its Gregorian date.
                var culture = CultureInfo.CurrentCulture;
                // The default calendar for ar-SA is the Hijri Umm al-Qura calendar. PickDate still
                // receives a Gregorian DateTime, so 6 January 2027 must show 28 Rajab, one day
                // after 5 January's 27 Rajab.
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                try
                {
                    phone.PickDate(new DateTime(2027, 1, 6));
                    Assert.True(TestDevice.Until(phone, () => phone.Screen().Contains("28 Rajab 1448")), phone.Screen());
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
                // Picking 5 January again brings the Isra and Mi'raj row back on screen, so it can
                // be tapped next.
                phone.PickDate(new DateTime(2027, 1, 5));

                phone.Tap("Isra and Mi'raj");
                Assert.Contains("(EventListPage)", phone.Screen());
                phone.Back();
                phone.Tap(quote);
                Assert.Contains("(QuoteListPage)", phone.Screen());
                Assert.True(TestDevice.Until(phone, () => phone.Screen().Contains("Kind words A good word is charity.")), phone.Screen());
            }
            finally
            {
                // Restored here as well, so a failed assertion in landscape does not leave the
                // next test turned.
                phone.Turn(DeviceOrientations.Portrait);
            }
        }

        [Fact]
        public void TimetablePdfIsMadeDownloadedSavedUnderItsNameAndOpened()
        {
            var phone = TestDevice.StartAtHome();
            OpenMenu(phone);
            phone.Tap(LocalizationResources.islamiccalendar);
            phone.PickDate(new DateTime(2027, 1, 5));
            phone.Tap("ic_pdf");
            phone.Tap(LocalizationResources.gregorianCalendar);
            // A monthly Gregorian timetable is saved under MyDocuments and named after the month
            // of the picked date.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Prayer Times January 2027.pdf");
            Assert.StartsWith("opened Intent", OpenedWith(phone, file));
            // %PDF is the standard PDF header, so this checks that the saved bytes form a PDF and
            // not an error page.
            Assert.StartsWith("%PDF", File.ReadAllText(file));

            phone.Tap("ic_pdf");
            phone.Tap(LocalizationResources.yearly);
            phone.Tap(LocalizationResources.hijriCalendar);
            // 5 January 2027 falls in 1448 AH (27 Rajab 1448 above), so the yearly Hijri file is
            // named after 1448.
            Assert.NotNull(OpenedWith(phone, "Prayer Times 1448.pdf"));
        }

        [Fact]
        public void TimetableWithNoDataForThePeriodSaysSo()
        {
            var phone = TestDevice.StartAtHome();
            OpenMenu(phone);
            phone.Tap(LocalizationResources.islamiccalendar);
            phone.PickDate(new DateTime(2080, 1, 1));
            // No prayer data is stored for 2080, so the page shows an error dialog, and OK
            // dismisses it.
            Assert.Contains(LocalizationResources.prayerErrorMsg, TestDevice.WaitFor(phone, LocalizationResources.prayerErrorMsg));
            phone.Tap(LocalizationResources.ok);
            phone.Tap("ic_pdf");
            phone.Tap(LocalizationResources.gregorianCalendar);
            Assert.True(TestDevice.Until(phone, () => phone.Screen().Contains(LocalizationResources.nodataFound)), phone.Screen());
            // With no data, no file may be opened.
            Assert.DoesNotContain(phone.TakeEvents(), e => e.StartsWith("opened"));
        }

        [Fact]
        public void HolidaysPageOnScrollingAndSharesTheTappedEvent()
        {
            var phone = TestDevice.StartAtHome();
            OpenMenu(phone);
            phone.Tap(LocalizationResources.religiousHolidaysEvents);
            var vm = (ReligiousHolidaysEventsViewModel)Top().BindingContext;
            // Waits for the first page of events, so first holds the first page's size.
            TestDevice.Until(phone, () => vm.EventsLst.Count > 0);
            int first = vm.EventsLst.Count;
            Assert.Contains(vm.EventsLst[0].Title, phone.Screen());
            try
            {
                // Paging offline neither blocks nor skips the next page once back online.
                phone.Network(false);
                phone.ScrollToEnd();
                // Scrolling while offline raises a dialog, and it must be dismissed before paging
                // can go on.
                phone.Tap(LocalizationResources.ok);
            }
            finally
            {
                phone.Network(true);
            }
            phone.ScrollToEnd();
            // Once back online, a second scroll must add items beyond the first page.
            Assert.True(TestDevice.Until(phone, () => vm.EventsLst.Count > first));
            Assert.All(vm.EventsLst, e => Assert.Equal(1, e.DateType));
            var last = vm.EventsLst.Last();
            phone.Tap(last.Title);
            phone.Tap(LocalizationResources.yes);
            // The shared text is the Hijri date, the title and the description, joined by
            // newlines.
            Assert.Contains(phone.TakeEvents(), e => e.StartsWith("opened share") && e.Contains(last.HijriDate + "\n" + last.Title + "\n" + last.Description));
        }

        [Fact]
        public void QuotesPageSharesTheTappedQuote()
        {
            var phone = TestDevice.StartAtHome();
            OpenMenu(phone);
            phone.Tap(LocalizationResources.quotes);
            TestDevice.Until(phone, () => phone.Screen().Contains("Intentions"));
            Assert.Contains("(QuotesPage)", phone.Screen());
            try
            {
                // Paging offline leaves no busy footer behind.
                phone.Network(false);
                phone.ScrollToEnd();
                phone.Tap(LocalizationResources.ok);
                // If the busy footer stayed visible after the failed page, paging would look
                // stuck.
                Assert.DoesNotContain("(busy)", phone.Screen());
            }
            finally
            {
                phone.Network(true);
            }
            phone.Tap("Intentions");
            Assert.Contains(LocalizationResources.shareMessage, phone.Screen());
            phone.Tap(LocalizationResources.yes);
            // A shared quote is its title, text and source, one per line.
            Assert.Contains(phone.TakeEvents(), e => e.StartsWith("opened share") && e.Contains("Intentions\nActions are judged by intentions.\nSahih al-Bukhari"));
        }

        [Fact]
        public void MoonPageShowsThePhaseRiseAndSetByDayAndWeekAndFromStoreOffline()
        {
            var phone = TestDevice.StartAtHome();
            var culture = CultureInfo.CurrentCulture;
            try
            {
                OpenMenu(phone);
                // The moon menu item is shown by its image name, so the first "(Moon/...)" on
                // screen is tapped.
                phone.Tap(Regex.Match(phone.Screen(), @"\((Moon/[^)]+)\)").Groups[1].Value);
                var vm = (MoonlightViewModel)Top().BindingContext;
                // An empty MoonRise means the day's data has not arrived yet.
                TestDevice.Until(phone, () => vm.MoonRise != "");
                var screen = phone.Screen();
                Assert.Contains(DateTime.Now.ToString("dd MMM yyyy"), screen);
                string today = vm.Name + "\n" + vm.Percentage + "\n↑ " + vm.MoonRise + " | ↓ " + vm.MoonSet;
                Assert.Contains(today, screen);
                Assert.Matches(@"↑ \d\d:\d\d \| ↓ \d\d:\d\d", screen);
                Assert.StartsWith("Moon/", vm.MoonImage);
                // Asked for a frame before the day's arc starts, the page shows the first and nothing throws.
                phone.TakeEvents();
                ((MoonlightPage)Top()).PerformMoonAnimation(-24);
                phone.Wait(2.5);
                Assert.DoesNotContain(phone.TakeEvents(), e => e.StartsWith("error:"));
                Assert.Same(vm.Images[0], Top().FindByName<Xamarin.Forms.Image>("imgRise").Source);

                phone.Tap("ic_round_back", 2);
                // The test expects this tap to move the page to tomorrow's date.
                Assert.Contains(DateTime.Now.AddDays(1).ToString("dd MMM yyyy"), phone.Screen());
                phone.Tap(LocalizationResources.moonPhases);
                Assert.Contains(LocalizationResources.sat, phone.Screen());
                phone.Tap(Regex.Matches(phone.Screen(), @"\((Moon/[^)]+)\)").Last().Groups[1].Value);
                // The last moon image in the week view belongs to Saturday.
                Assert.Equal(DayOfWeek.Saturday, vm.SelectDate.DayOfWeek);
                phone.Tap(LocalizationResources.moon, 2);
                Assert.True(vm.IsMoonSelected);
                // With French day names on the device, the day before Saturday shows Friday's moon.
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                phone.Tap("ic_round_back", 1);
                string friday = vm.SelectDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // The friday key uses the invariant MM/dd/yyyy format, as the stored rows do. The
                // shown MoonRise must match the stored row for Friday even though the device now
                // uses French day names.
                Assert.True(TestDevice.Until(phone, () => vm.MoonRise == vm.arrayMoonDataList.Single(m => m.MoonGDate == friday).MoonRise), vm.MoonRise);
                // Restored here so the offline part below runs in the original culture; the
                // finally block repeats this in case an assertion fails first.
                CultureInfo.CurrentCulture = culture;

                phone.Back();
                Connectivity.NetworkAccess = NetworkAccess.None;
                OpenMenu(phone);
                phone.Tap(Regex.Match(phone.Screen(), @"\((Moon/[^)]+)\)").Groups[1].Value);
                // Opening the page offline shows a notice, and OK dismisses it. The page must then
                // show today's moon from the stored data.
                phone.Tap(LocalizationResources.ok);
                Assert.Contains(today, phone.Screen());
            }
            finally
            {
                // Restores the culture and the network whether or not an assertion failed.
                CultureInfo.CurrentCulture = culture;
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }
    }
}
