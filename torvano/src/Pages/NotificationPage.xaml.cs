/*
 * Shows the notification settings page, adapting its layout to device orientation and saving the
 * notification switch. The constructor sets the view model, listens for the
 * "Frame"/"UpdateFrameCorner" message to round the content corners, applies the current
 * orientation and attaches the orientation handler. The appearing and disappearing overrides
 * detach and reattach that handler, so it stays attached once while the page is visible.
 * Switch_Toggled saves the switch value and reschedules local notifications behind a loading
 * indicator.
 */
using System;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Torreria.Models.Notification;
using FormsEssentials;
using torvano.Helpers;
using FormsEssentials.DependencyServices;

namespace torvano.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationPage : BaseMasterDetailPage
	{
		/// <summary>
		/// When the saved setting is on, the first Toggled event only clears this flag and saves
		/// nothing; when it is off, every toggle takes effect.
		/// </summary>
		bool isFirstTime = true;
		public NotificationPage (Notification notification, string type)
		{
			InitializeComponent ();

			PageName = AppResources.LocalizationResources.notification;
			isFirstTime = Settings.IsNotificationEnable;
			BindingContext = new ViewModels.NotificationViewModel ();

			// Unsubscribing first keeps a newly built page from stacking a second handler on the
			// same message.
			MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
			MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) => {
				mainPageContent.CornerRadius = isPresented ? 30 : 0;
			});

			ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
			CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;

		}

		void ChangeUI(DeviceOrientations currentOrientation)
		{
			try
			{
				// Any orientation other than Portrait gets 40 on each side instead of 20.
				mainView.Padding = currentOrientation == DeviceOrientations.Portrait ? new Thickness(20, 30, 20, 0) : new Thickness(40, 30, 40, 0);

				if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Tablet)
				{
					if (currentOrientation == DeviceOrientations.Portrait)
					{
						navigationDetailsView.MenuImage = "ic_menu";
					}
					else
					{
						navigationDetailsView.MenuImage = "ic_arrow";
					}
				}
			}
			catch (Exception exc)
			{
				exc.LogException();
			}
		}

		void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
		{
			try
			{
				ChangeUI(e.Orientation);
			}
			catch (Exception exc)
			{
				exc.LogException();
			}

		}

		async void Switch_Toggled(object sender, ToggledEventArgs e)
		{

			try
			{
				if (isFirstTime == false)
				{
					Settings.IsNotificationEnable = e.Value;
					DependencyService.Get<ICommonUtils>().ShowLoading("");
					await CommonUtils.LocalNotification();
					DependencyService.Get<ICommonUtils>().DismissLoading();
					// Only when notifications are turned on and only on Android, offer the
					// battery-optimization settings, opened on the main thread.
					if (e.Value && Device.RuntimePlatform == Device.Android)
					{
						var isOk = await NavigationServices.DisplayAlert(AppResources.LocalizationResources.powerSavingModeTitle, AppResources.LocalizationResources.powerSavingModeDec,
													   AppResources.LocalizationResources.ok, CommonUtils.CommonAlertConfig());
						if (isOk)
						{
							Device.BeginInvokeOnMainThread(() => {
								DependencyService.Get<ICommonUtils>().OpenBATTERY_OPTIMIZATIONS();
							});
						}
					}
				}
				isFirstTime = false;
			}
			catch (Exception exc)
			{
				exc.LogException();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The handler is taken off while the page is hidden, so the orientation source keeps no
			// closed page; a turn made meanwhile is applied when the page shows again.
			ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
			// Removing before adding keeps one handler, though the constructor already attached
			// it.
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
