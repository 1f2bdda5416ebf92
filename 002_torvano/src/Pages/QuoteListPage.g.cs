using System;
using FormsEssentials;

namespace torvano.Pages
{
	public partial class QuoteListPage : global::FormsEssentials.Pages.BaseContentPage {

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
                quoteView.Padding = orientations == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait ? new Xamarin.Forms.Thickness(0) : new Xamarin.Forms.Thickness(15, 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
	}
}
