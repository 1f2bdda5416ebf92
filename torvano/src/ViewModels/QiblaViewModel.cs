/*
 * Drives a compass view and an AR launcher. On construction it subscribes to the device compass,
 * and each magnetic-north reading becomes a rotation angle and a display string. Readings arrive
 * through Compass_ReadingChanged, which writes Heading and HeadingValue, and bound views pick them
 * up through property-change notifications. _landscapeRotate is added to every heading, so
 * changing it shifts the needle. The AR command opens the AR service only after it checks
 * connectivity, checks for a portrait orientation, looks up the location and gets camera
 * permission.
 */
using System;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using torvano.AppResources;
using torvano.DependencyServices;
using torvano.Helpers;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class QiblaViewModel : BaseViewModel
    {
		/// <summary>
		/// Whole-degree reading as text, with no offset applied; a reading of 123.7 gives "123".
		/// </summary>
		private string _headingValue;
        public string HeadingValue
        {
            get
            {
                return _headingValue;
            }
            set
            {
                _headingValue = value;
                OnPropertyChanged(nameof(HeadingValue));
            }
        }

		/// <summary>
		/// Negated reading plus _landscapeRotate, so the bound dial turns against the device
		/// heading.
		/// </summary>
		private int _heading;
        public int Heading
        {
            get
            {
                return _heading;
            }
            set
            {
                _heading = value;
                OnPropertyChanged(nameof(Heading));
            }
        }

        /// <summary>
        /// Plain field that raises no notification; a new value only shows at the next compass
        /// reading.
        /// </summary>
        public int _landscapeRotate = 0;

        public ICommand ArCommand { get; private set; }
        public QiblaViewModel()
        {
            ArCommand  = new Command(TapOnAr);
            BindCompass();
        }

		/// <summary>
		/// async void because the constructor cannot await it, so every failure is handled here.
		/// Unsupported hardware gets an alert, and anything else is logged.
		/// </summary>
		private async void BindCompass()
		{
			try
			{
				// Removing the handler before adding it keeps a single subscription if this runs
				// again. Stop followed by Start restarts monitoring at UI speed even when the
				// compass was already running.
				Compass.ReadingChanged -= Compass_ReadingChanged;
				Compass.ReadingChanged += Compass_ReadingChanged;
				Compass.Stop();
				Compass.Start(SensorSpeed.UI); 
			}
			catch(FeatureNotSupportedException ex)
			{
                // Without a compass the page is useless, so the user is told and the page is
                // closed.
                await Application.Current.MainPage.DisplayAlert("", LocalizationResources.qiblaFeatureNotSupportedException, LocalizationResources.ok);
                                  await NavigationServices.ClosePage(true);
                
			}
			catch (Exception ex)
			{
				ex.LogException();
			}

		}

		/// <summary>
		/// Checks run in order, and each failure shows an alert and returns before later steps. If
		/// camera permission is not granted, the method ends silently.
		/// </summary>
		private async void TapOnAr(object obj)
		{
			try
			{
                if (!CommonUtils.IsConnected)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.arRequiresInternet, LocalizationResources.ok);
                    return;
                }
                
                // Both landscape values are rejected, so only portrait orientations reach the
                // location lookup.
                if(CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.Landscape ||
                         CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.LandscapeRight)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.qiblaLandscapeError, LocalizationResources.ok);
                    return;
                }

                // Overlay calls are queued on the UI thread and not awaited, so the location
                // lookup starts without waiting for the overlay to appear.
                Device.BeginInvokeOnMainThread(() => {
                    DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                });
                 // The loading overlay covers only the location lookup, which catches its own
                 // failures and gives null, so DismissLoading always follows.
                 await CommonUtils.GetUserLocation();
                Device.BeginInvokeOnMainThread(() => {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                });
                // Camera permission is asked for only after the location lookup has finished.
                if (await CommonUtils.CheckPermissions(Permission.Camera) == PermissionStatus.Granted)
                {
                    DependencyService.Get<IARService>().OpenAr();
                }
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		/// <summary>
		/// Readings are truncated, not rounded. For example, 90.6 gives (int)90, so Heading = -90 +
		/// 0 = -90 and HeadingValue = "90".
		/// </summary>
		private void Compass_ReadingChanged(object sender, CompassChangedEventArgs e)
		{
            Heading =  -((int)e.Reading.HeadingMagneticNorth) + _landscapeRotate;
            HeadingValue = ((int)e.Reading.HeadingMagneticNorth).ToString();	
		}
	}
}
