using System;
using FormsEssentials;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AboutPage : FormsEssentials.Pages.BaseContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources.about;
            BindingContext = new ViewModels.AboutViewModel();

            // Applies the margin at startup, since the event fires only on later changes.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            // The handler is added here, taken off in OnDisappearing and added again in OnAppearing.
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch(Exception ex)
            {
                ex.LogException(false);
            }
        }

        void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                // Only Portrait gets 20; every other orientation value, landscape or not, gets 40.
                // Thickness(20, 0) sets left and right to 20 and top and bottom to 0, matching the
                // XAML default.
                lblAbout.Margin = orientations == DeviceOrientations.Portrait ? new Thickness(20, 0) : new Thickness(40, 0);
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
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
