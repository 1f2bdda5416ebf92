/*
 * Shows the qibla screen, binding a QiblaViewModel and keeping its _landscapeRotate value in step
 * with device orientation. The constructor seeds that value once from the current orientation by
 * calling the orientation handler directly. After that, the handler runs only while the page is
 * visible: OnAppearing subscribes it to the orientation plugin's OrientationChanged event and
 * OnDisappearing removes it. Tapping the close image closes the page through the navigation
 * service.
 */
using FormsEssentials;
using FormsEssentials.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QiblaPage : BaseContentPage
    {
        #region : Private Variables :
        private ViewModels.QiblaViewModel viewModel;
        #endregion

        #region : Constructors :
        public QiblaPage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources.qibla;
            // The view model is kept in a field because the orientation handler writes to it, so
            // it must be assigned before the handler call below.
            BindingContext = viewModel = new ViewModels.QiblaViewModel();


            var ort = Plugin.DeviceOrientation.CrossDeviceOrientation.Current.CurrentOrientation;
            // On iOS, Landscape and LandscapeRight are swapped before use, so there Landscape
            // yields -270 and LandscapeRight -90. Other orientations pass through unchanged.
            if (Device.RuntimePlatform == "iOS")
            {
                if (ort == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape)
                {
                    ort = Plugin.DeviceOrientation.Abstractions.DeviceOrientations.LandscapeRight;
                }
                else if (ort == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.LandscapeRight)
                {
                    ort = Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape;
                }
            }
            // Sender is null because the handler never reads it.
            CurrentOnOrientationChanged(null, new Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs
            {
                Orientation = ort
            });

            imagClose.SetValue(AutomationProperties.NameProperty, PageName);
        }

        private void CurrentOnOrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs orientationChangedEventArgs)
        {
            // Landscape maps to -90 and LandscapeRight to -270. Any other orientation, portrait
            // included, maps to 0.
            if (orientationChangedEventArgs.Orientation == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape)
                viewModel._landscapeRotate = -90;
            else if (orientationChangedEventArgs.Orientation == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.LandscapeRight)
                viewModel._landscapeRotate = -270;
            else
                viewModel._landscapeRotate = 0;
        }
        #endregion

        #region : Event Handlers :
        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                await NavigationServices.ClosePage();
            }
            catch (Exception ex)
            {
                // Errors from closing are logged and not rethrown, since an exception leaving an
                // async void handler cannot be caught by its caller.
                ex.LogException(false);
            }
        }
        #endregion

        #region : Overridden Methods :
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += CurrentOnOrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This removal balances the subscription in OnAppearing, so the handler stays attached
            // at most once across repeated appearances.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= CurrentOnOrientationChanged;
        }
        #endregion
    }
}
