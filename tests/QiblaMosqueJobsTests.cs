/*
 * Drives the qibla compass and the nearest-mosques pages on the simulated phone, starting at Home.
 * The qibla test checks the dial against a compass heading and the checks the AR button makes
 * first: internet, camera permission and a compass sensor. The mosques test covers the list order,
 * the map, the filter popup, paging through network failures, directions and a position that
 * arrives late. Both tests change device-wide state, which Dispose puts back after each test.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using FormsEssentials.Controls;
using Rg.Plugins.Popup.Services;
using Torreria.Host;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>The qibla compass and nearest-mosque jobs, driven as the host does, from Home with a saved city.</summary>
    public class QiblaMosqueJobsTests : IDisposable
    {
        /// <summary>The device as the other tests expect it: no fix, a compass, internet, the camera allowed.</summary>
        public void Dispose()
        {
            Geolocation.Current = null;
            Compass.HasSensor = true;
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Android.Net.ConnectivityManager.Network = Android.Net.ConnectivityType.Wifi;
            Xamarin.Essentials.Permissions.SetDenied("Camera", false);
        }

        [Fact]
        public void QiblaDialFollowsTheCompassAndTheArButtonNeedsInternetAndCamera()
        {
            var phone = TestDevice.StartAtHome();
            phone.Tap("ic_group");
            // A heading of 30 shows as 30° on the dial, and the view model turns the dial by the
            // opposite angle, -30.
            phone.Heading(30);
            Assert.Contains("(QiblaPage)", phone.Screen());
            Assert.Contains("30 | °", phone.Screen());
            var page = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last();
            Assert.Equal(-30, ((torvano.ViewModels.QiblaViewModel)page.BindingContext).Heading);

            // With no network the AR button shows the internet message, and with the camera denied
            // it stays on the qibla page. With both allowed it opens the AR page.
            Connectivity.NetworkAccess = NetworkAccess.None;
            phone.Tap("ic_ar");
            Assert.Contains(LocalizationResources.arRequiresInternet, phone.Screen());
            phone.Back();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Xamarin.Essentials.Permissions.SetDenied("Camera", true);
            phone.Tap("ic_ar");
            Assert.Contains("(QiblaPage)", phone.Screen());
            Xamarin.Essentials.Permissions.SetDenied("Camera", false);
            phone.Tap("ic_ar");
            Assert.Contains("(AugmentedrealityQuibla)", phone.Screen());
            phone.Back();
            phone.Tap("ic_cancel");
            Assert.Contains("(HomePage)", phone.Screen());

            // Without a compass, opening the qibla page shows the not-supported message, and ok
            // returns to Home.
            Compass.HasSensor = false;
            phone.Tap("ic_group");
            Assert.Contains(LocalizationResources.qiblaFeatureNotSupportedException, phone.Screen());
            phone.Tap(LocalizationResources.ok);
            Assert.Contains("(HomePage)", phone.Screen());
        }

        [Fact]
        public void NearestMosquesListPagesMapFilterAndDirections()
        {
            var phone = TestDevice.StartAtHome();
            // Tapping the mosque on Home opens the maps launcher with directions to its
            // coordinates.
            phone.Tap("Al Farooq Omar Bin Al Khattab Mosque");
            Assert.Contains("opened launcher: http://maps.google.com/maps?saddr=&daddr=25.183,55.24", phone.TakeEvents());
            phone.Menu();
            phone.Tap(LocalizationResources.mosques);
            // The list is in order of distance: 3.56, then 3.80, then 7.59.
            var screen = TestDevice.WaitFor(phone, "7.59 | Grand Bur");
            Assert.True(screen.IndexOf("3.56 | Al Farooq") < screen.IndexOf("3.80 | Jumeirah") && screen.IndexOf("3.80 | Jumeirah") < screen.IndexOf("7.59 | Grand Bur"), screen);

            phone.Tap("ic_map");
            // After the tap on the map, the text 3.80 | Jumeirah Mosque appears twice on the
            // screen, so splitting on it gives three parts.
            phone.Tap("Jumeirah Mosque", 2);
            Assert.True(phone.Screen().Split("3.80 | Jumeirah Mosque").Length == 3, phone.Screen());
            phone.Tap("ic_list");
            phone.ScrollToEnd();

            // The slider at 2 is 20 km; the list starts again from page 1 and pages on scrolling.
            phone.Tap("ic_search");
            PopupNavigation.Instance.PopupStack.Last().FindDescendant<CustomSlider>().Value = 2;
            phone.Tap(LocalizationResources.save);
            // After the reset, Al Salam is not on the first page.
            Assert.DoesNotContain("Al Salam", TestDevice.WaitFor(phone, "3.56 | Al Farooq"));
            // Paging offline, then with a failing request, neither blocks nor skips the next page.
            phone.Network(false);
            phone.ScrollToEnd();
            phone.Tap(LocalizationResources.ok);
            phone.Network(true);
            Android.Net.ConnectivityManager.Network = null;
            phone.ScrollToEnd();
            phone.Tap(LocalizationResources.ok);
            Android.Net.ConnectivityManager.Network = Android.Net.ConnectivityType.Wifi;
            phone.ScrollToEnd();
            Assert.Contains("Al Salam Mosque", TestDevice.WaitFor(phone, "Al Salam Mosque"));
            Assert.Contains("Al Noor Mosque", phone.Screen());

            phone.Tap("Al Salam Mosque");
            // Al Salam's own coordinates go to the maps launcher.
            Assert.Contains("opened launcher: http://maps.google.com/maps?saddr=&daddr=25.113,55.2", phone.TakeEvents());

            // Jummah and Time both chosen ask for the same mosques whichever was tapped last.
            phone.Tap("ic_search");
            phone.Tap("Jumuah prayer");
            phone.Tap("Time");
            phone.Tap(LocalizationResources.save);
            string timeLast = TestDevice.WaitFor(phone, "3.56 | Al Farooq");
            phone.Tap("ic_search");
            // Two taps on Jumuah leave its choice as it was, with Jumuah now the last one tapped,
            // and the list must match the earlier one.
            phone.Tap("Jumuah prayer");
            phone.Tap("Jumuah prayer");
            phone.Tap(LocalizationResources.save);
            Assert.Equal(timeLast, TestDevice.WaitFor(phone, "3.56 | Al Farooq"));

            phone.Tap("ic_search");
            // A slider value of 0.1 reaches no mosque, so the no-result text shows and no list row
            // or map pin remains.
            PopupNavigation.Instance.PopupStack.Last().FindDescendant<CustomSlider>().Value = 0.1;
            phone.Tap(LocalizationResources.save);
            Assert.Contains(LocalizationResources.noResultfound, TestDevice.WaitFor(phone, LocalizationResources.noResultfound));
            Assert.DoesNotContain("- 3.56 | Al Farooq", phone.Screen());
            Assert.DoesNotContain("(pin ", phone.Screen());

            // Opened before the phone has a fix, the page finds the mosques on the next search once
            // it has one, on a phone whose numbers have another decimal mark too.
            Geolocation.Current = null;
            // Opening the mosques page with no position shows a dialog, closed with ok.
            phone.Menu();
            phone.Tap(LocalizationResources.mosques);
            phone.Tap(LocalizationResources.ok);
            Geolocation.Current = new Location(25.2, 55.27);
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                phone.Tap("ic_search");
                phone.Tap(LocalizationResources.save);
                Assert.Contains("3.56 | Al Farooq", TestDevice.WaitFor(phone, "3.56 | Al Farooq"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }

    static class ElementSearch
    {
        /// <summary>
        /// Depth-first search through the logical children, where e itself is not tested. Each
        /// child is returned if it is a T and otherwise searched in turn. The first match wins, and
        /// null is returned if nothing matches.
        /// </summary>
        public static T FindDescendant<T>(this Element e) where T : Element =>
            ((IElementController)e).LogicalChildren.Select(c => c as T ?? c.FindDescendant<T>()).FirstOrDefault(x => x != null);
    }
}
