/*
 * Runs the settings screen: it binds a SettingsViewModel, fits the main view's margins and menu
 * icon to the device orientation, and rounds the content frame's corners when asked. The
 * orientation handler is attached in the constructor, attached again in OnAppearing and detached
 * in OnDisappearing, and each path calls ChangeUI. A "UpdateFrameCorner" message sets the corner
 * radius to 30 when its flag is true and to 0 otherwise. The 24-hour switch saves
 * Settings.IS24Hour and tells the view model, and the tap handlers open other pages or share a
 * store link; each handler logs its exceptions instead of throwing them.
 */
using FormsEssentials;
using torvano.Helpers;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BaseMasterDetailPage
    {

        readonly SettingsViewModel viewModel;
        /// <summary>
        /// The constructor overwrites this with the stored 24-hour setting, so it is true only when
        /// that setting is on; while it is true, the next toggle is ignored.
        /// </summary>
        bool isFirstTime = true;
        public SettingsPage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources.settings;
            isFirstTime = Settings.IS24Hour;
            // The page keeps the same instance that it sets as its binding context, so the switch
            // handler calls the view model the page is bound to.
            viewModel = (SettingsViewModel)(BindingContext = new SettingsViewModel());
            navigationDetailsView.TitleText = AppResources.LocalizationResources.settings.ToUpper();
            // The layout is applied once for the current orientation, because the event fires only
            // on later turns.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
            // Removing any subscription held under the "Frame" subscriber first leaves only this
            // page's callback, so pages created earlier stop reacting.
            MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
            MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
            {
                if (isPresented)
                {
                    mainPageContent.CornerRadius = 30;
                }
                else
                {
                    mainPageContent.CornerRadius = 0;
                }
            });
        }

        private void Current_OrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        #region Methods
        private void ChangeUI(Plugin.DeviceOrientation.Abstractions.DeviceOrientations orientations)
        {
            try
            {
                // Thickness(horizontal, vertical): landscape gives 20 left and right and portrait
                // gives 40, with 30 top and bottom in both cases.
                mainView.Margin = (orientations == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape) ? new Thickness(20, 30) : new Thickness(40, 30);
                // Only an iOS phone changes the menu icon, to a menu glyph in landscape and an
                // arrow in portrait; other devices keep their current icon.
                if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Phone)
                {
                    if (orientations == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape)
                    {
                        navigationDetailsView.MenuImage = "ic_menu";
                    }
                    else
                    {
                        navigationDetailsView.MenuImage = "ic_arrow";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            // Removing before adding keeps a single registration, because the constructor has
            // already attached the handler for the first showing.
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
        #endregion


        #region Events
        private void Switch24Formate_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // When the stored value was true, the first toggle event is skipped, so the switch
                // taking its start state does not save the setting again. After that, each toggle
                // is saved and passed on. When the stored value was false, the first toggle is
                // saved too.
                if (!isFirstTime)
                {
                    Settings.IS24Hour = e.Value;
                    viewModel.Hour24CheckedChange(e.Value);
                }
                isFirstTime = false;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        async void Language_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                await NavigationServices.OpenPage(new SettingLanguagePage(), true);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        async void ChangeMyLocation_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                await NavigationServices.OpenPage(new CityChoicePage(), true);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        async void Help_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The tutorial is opened with false as its first argument and marked as opened
                // from settings.
                await NavigationServices.OpenPage(new TutorialPage(false, isFromSettings: true), true);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        async void ShareApp_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The App Store link is chosen on iOS and the Play Store link on any other
                // platform, with an empty second argument.
                await CommonUtils.ShareURLAsync(Device.RuntimePlatform == "iOS" ? "https://apps.apple.com/app/idYOUR_APP_STORE_ID" : "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", "");
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        #endregion
    }
}
