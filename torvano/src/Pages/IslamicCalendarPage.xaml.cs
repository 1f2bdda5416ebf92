using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsEssentials;
using FormsEssentials.Pages;
using torvano.ViewModels;
using torvano.Views;
using torvano.AppResources;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarPage : BaseContentPage
    {
        public IslamicCalendarPage()
        {
            InitializeComponent();
            // PageName takes the islamiccalendar string, as the header title does.
            PageName = LocalizationResources.islamiccalendar;
            this.BindingContext = new IslamicCalendarViewModel();
            // Applies the starting orientation before subscribing, so the correct view shows even
            // if no rotation event ever fires.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);

            // The handler is attached here, detached in OnDisappearing and attached again in
            // OnAppearing.
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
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

        /// <summary>
        /// Any orientation other than Portrait, including landscape variants and unknown values,
        /// shows the landscape view, so exactly one of the two overlapping row-1 views is visible.
        /// </summary>
        private void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                if (orientations == DeviceOrientations.Portrait)
                {
                    portraitView.IsVisible = true;
                    landscapeView.IsVisible = false;
                }
                else
                {
                    portraitView.IsVisible = false;
                    landscapeView.IsVisible = true;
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
