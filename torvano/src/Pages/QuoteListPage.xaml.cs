using System;
using FormsEssentials;

namespace torvano.Pages
{
	public partial class QuoteListPage : global::FormsEssentials.Pages.BaseContentPage {

		/// <summary>
		/// Order matters: the current orientation is applied first, then the handler is attached,
		/// so the first layout matches the device before any change event arrives.
		/// </summary>
		public QuoteListPage()
		{
			InitializeComponent();
            PageName = AppResources.LocalizationResources.quote;
            BindingContext = new torvano.ViewModels.QuotesViewModel();
            
            ChangeUI(Plugin.DeviceOrientation.CrossDeviceOrientation.Current.CurrentOrientation);
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        private void Current_OrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
        {
            // Errors are logged and swallowed, so a failing layout update never escapes from the
            // plugin's event.
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void ChangeUI(Plugin.DeviceOrientation.Abstractions.DeviceOrientations orientations)
        {
            try
            {
                // Only Portrait gets zero padding. Every other reported orientation gets 15 on the
                // left and right.
                quoteView.Padding = orientations == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait ? new Xamarin.Forms.Thickness(0) : new Xamarin.Forms.Thickness(15, 0);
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
            ChangeUI(Plugin.DeviceOrientation.CrossDeviceOrientation.Current.CurrentOrientation);
            // Removing first keeps exactly one subscription. The constructor already attached the
            // handler, and a plain add here would run ChangeUI twice per turn.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
	}
}
