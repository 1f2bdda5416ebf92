/*
 * Shows the Hijri calendar menu page: it sets the page title and a new calendar view model, then
 * rounds the main content frame's corners while the menu is presented. On iOS phones it swaps the
 * menu icon by orientation. The orientation handler is attached in the constructor and again on
 * each appearing, and removed on disappearing.
 */
using FormsEssentials;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarMenuPage : BaseMasterDetailPage
    {
        public IslamicCalendarMenuPage()
        {
            InitializeComponent();
            this.PageName = AppResources.LocalizationResources.hijriCalendar;
            this.BindingContext = new ViewModels.IslamicCalendarViewModel();
            // Every instance subscribes under the same constant subscriber "Frame", so removing
            // first leaves one handler for the key rather than one per page created.
            MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
            // The corner radius is 30 while the menu is presented and 0 when it is hidden.
            MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) => mainPageContent.CornerRadius = isPresented ? 30 : 0);
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        private void ChangeUI(DeviceOrientations currentOrientation)
        {
            try
            {
                // Other platforms and iPads leave the menu image unchanged.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    // A portrait phone shows the menu icon, and any other orientation reported
                    // shows the arrow.
                    if (currentOrientation == DeviceOrientations.Portrait)
                        navigationDetailsView.MenuImage = "ic_menu";
                    else
                        navigationDetailsView.MenuImage = "ic_arrow";
                }
            }
            catch (Exception ex) { ex.LogException(); }
        }

        void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            // The constructor has already attached the handler, so removing it before adding stops
            // the first appearing from subscribing twice.
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
    }
}
