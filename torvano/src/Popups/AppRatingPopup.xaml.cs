/*
 * Shows a prompt asking the user to rate the app, with three tap handlers for rating, deferring or
 * declining. Rating and declining both set Settings.AppRated, while deferring only closes the
 * popup. Each handler catches its own exceptions and logs them, because exceptions from an async
 * void handler cannot reach a caller.
 */
using System;
using FormsEssentials;
using torvano.AppResources;
using torvano.Helpers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using static FormsEssentials.Helper.FormsConstants;

namespace torvano.Popups
{
    public partial class AppRatingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AppRatingPopup()
        {
            InitializeComponent();
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.ratePrayerTiming, GetType().Name);
            // Takes the layout direction from the app-wide AppFlowDirection value.
            FlowDirection = AppFlowDirection;
        }

        async void RatePrayerTimingTapped(object sender, EventArgs args)
        {
            try
            {
                // The flag is set before closing, so the choice is kept even if closing or
                // launching the store throws.
                Settings.AppRated = true;
                await NavigationServices.ClosePopupPage(true);

                // iOS gets an App Store link with a write-review action, and every other platform
                // gets a Play Store web link.
                await Launcher.OpenAsync(Device.RuntimePlatform == Device.iOS
                                                        ? "itms-apps://itunes.apple.com/app/appName/idYOUR_APP_STORE_ID?mt=8&action=write-review"
                                                        : "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME&hl=en");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void RemindMeLaterTapped(object sender, EventArgs args)
        {
            try
            {
                // Leaves AppRated unchanged.
                await NavigationServices.ClosePopupPage(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void NoThanksTapped(object sender, EventArgs args)
        {
            try
            {
                Settings.AppRated = true;
                await NavigationServices.ClosePopupPage(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
