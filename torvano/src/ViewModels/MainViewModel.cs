/*
 * Starts a device login through the home controller as soon as it is constructed. On login
 * success, it stores the LoginModel and, unless the location mode is empty or "2", starts location
 * detection through a second controller. The location callbacks share the success flag: a stored
 * location suppresses the prompt that a failure would otherwise show. The prayer-time callbacks of
 * IHome are implemented with empty bodies.
 */
using System;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.City;
using Torreria.Models.Home;
using Torreria.Views;
using torvano.Helpers;
using torvano.Pages;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class MainViewModel : BaseViewModel, IHome, ILocation
    {
        ILocationDetectionController mlocationcontroller;
        IHomeController mHomeController;
        /// <summary>
        /// Set to true only by onLocationDetectionSuccess, on the main thread.
        /// onLocatoinDetectionFailure reads it to skip its prompt once a location has been stored.
        /// </summary>
        private bool success;

        public MainViewModel()
        {
            mHomeController = new HomeControllerImpl(this);
            // Called from the constructor, so the home controller created just above must already
            // exist.
            CallLoginApi();
        }

        #region ILocation Implementation

        /// <summary>
        /// Ons the location detection success.
        /// </summary>
        /// <param name="locationModel">Location model.</param>
        public void onLocationDetectionSuccess(Location locationModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Settings.Location = locationModel;
                success = true;
            });
        }

        #endregion

        #region API Methods

        private void CallLoginApi()
        {
            try
            {
                if (CommonUtils.IsConnected)
                {
                    // Showing the indicator is queued on the main thread. The login call below
                    // goes ahead without waiting for it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<ICommonUtils>().ShowLoading();
                    });

                    string fBToken = Settings.FCMToken;
                    if (string.IsNullOrEmpty(fBToken))
                    {
                        // When no token is stored, a fixed literal is sent instead, so the login
                        // request still goes out.
                        fBToken = "1234567";
                    }
                    if (Settings.Location != null)
                    {
                        // City id "1" is sent when there is no stored location or its id text is
                        // empty.
                        if (!string.IsNullOrEmpty(Settings.Location.CityId.ToString()))
                        {
                            mHomeController.callLoginAPI(CommonUtils.DeviceId, fBToken, Device.RuntimePlatform, Settings.Location.CityId.ToString(), Settings.SelectedLanguage.Code);
                        }
                        else
                        {
                            mHomeController.callLoginAPI(CommonUtils.DeviceId, fBToken, Device.RuntimePlatform, "1", Settings.SelectedLanguage.Code);
                        }
                    }
                    else
                    {
                        mHomeController.callLoginAPI(CommonUtils.DeviceId, fBToken, Device.RuntimePlatform, "1", Settings.SelectedLanguage.Code);
                    }
                }
                else
                {
                    // When offline, no login is attempted, so location detection, which starts
                    // only from onLoginSuccess, never runs.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.noInternet,
                                                                         AppResources.LocalizationResources.ok);
                    });
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Ons the locatoin detection failure.
        /// </summary>
        /// <param name="message">Message.</param>
        public void onLocatoinDetectionFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The prompt appears only if no detection has succeeded. Confirming closes the
                    // current page and makes CityChoicePage the main page; cancelling does
                    // nothing.
                    if (!success)
                    {
                        bool res = await NavigationServices.DisplayAlert(AppResources.LocalizationResources.alertnotfoundlocation, AppResources.LocalizationResources.alertnotfoundlocationDes, AppResources.LocalizationResources.ok, AppResources.LocalizationResources.cancel);
                        if (res)
                        {
                            await NavigationServices.ClosePage(true);
                            await NavigationServices.SetMainPage(new CityChoicePage(), "#ffffff");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Ons the login failure.
        /// </summary>
        /// <param name="message">Message.</param>
        public void onLoginFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    // The message "11" is treated as a code rather than display text. It opens
                    // GifFilePage instead of showing an alert.
                    if (message.Equals("11"))
                    {
                        await NavigationServices.OpenPage(new GifFilePage(), true);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", message, AppResources.LocalizationResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Ons the login success.
        /// </summary>
        /// <param name="loginModel">Login model.</param>
        public void onLoginSuccess(LoginModel loginModel)
        {
            try
            {
                // LoginModel is stored in a queued main-thread block, while detection below starts
                // right away. The location controller may therefore run before Settings.LoginModel
                // is updated.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        Settings.LoginModel = loginModel;
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });

                // A new location controller is created on every login success, replacing any
                // earlier one.
                mlocationcontroller = new LocationDetectionControllerImpl(this);
                // Detection is skipped when LocationMode is null, empty or "2". Otherwise it sends
                // fixed coordinate strings with the device id.
                if (!string.IsNullOrEmpty(Settings.LocationMode) && !Settings.LocationMode.Equals("2"))
                {
                    mlocationcontroller.callLocationDetectionAPI("10.276987", "35.296249", CommonUtils.DeviceId);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Prayer Times

        /// <summary>
        /// These IHome members have empty bodies, so prayer-time results that reach this view model
        /// are ignored.
        /// </summary>
        public void onPrayerTimeSuccess(System.Collections.Generic.List<Prayer> prayerTime)
        {
        }

        public void onPrayerTimeFailure(string message)
        {
        }

        public void onPrayerNextDaysSuccess(System.Collections.Generic.List<Prayer> prayerNextDays)
        {
        }

        public void onPrayerNextDaysFailure(string message)
        {
        }

        #endregion
    }
}
