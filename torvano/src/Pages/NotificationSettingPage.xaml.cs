/*
 * Code-behind for a notification settings page that, on construction, sets a localized page name
 * and an upper-cased localized header title.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationSettingPage : BaseMasterDetailPage
	{
		public NotificationSettingPage()
		{
			InitializeComponent();
            PageName = AppResources.LocalizationResources.notification;
            // This must follow InitializeComponent, which creates navigationDetailsView from the
            // XAML.
            navigationDetailsView.TitleText = AppResources.LocalizationResources.addPrayers.ToUpper();
		}
		
		private async void Notifications_Toggled(object sender, ToggledEventArgs e)
		{
			
		}

	}
}
