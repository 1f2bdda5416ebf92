/*
 * Shows and changes the 12/24-hour time format setting. BindData copies Helpers.Settings.IS24Hour
 * into the label text and the switch state. Hour24CheckedChange sends the chosen format to the
 * server through the controller, which answers through the ISetting callbacks
 * onUpdateSettingsSuccess or onUpdateSettingsFailure. The view model never writes IS24Hour itself;
 * after a success it rebinds from Settings. A loading overlay stays up from the request until one
 * of the callbacks, or the catch block, dismisses it.
 */
using System;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Torreria.Controllers;
using Torreria.ControllerImpl;
using Torreria.Models;
using Torreria.Views;
using torvano.AppResources;
using torvano.Helpers;
using Plugin.LatestVersion;
using Plugin.Messaging;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class SettingsViewModel : BaseViewModel, ISetting
    {
        /// <summary>
        /// Built with this view model as its callback target.
        /// </summary>
        private IsettingController mSettingController;

        private string _timeFormatText;
        public string TimeFormatText
        {
            get
            {
                return _timeFormatText;
            }
            set
            {
                _timeFormatText = value;
                OnPropertyChanged(nameof(TimeFormatText));
            }
        }

        private bool _is24FormateEnable;
        public bool Is24FormateEnable
        {
            get
            {
                return _is24FormateEnable;
            }
            set
            {
                _is24FormateEnable = value;
                OnPropertyChanged(nameof(Is24FormateEnable));
            }
        }

		/// <summary>
		/// Computed from the switch state: a darker gray when 24-hour format is off, a lighter one
		/// when it is on.
		/// </summary>
		public string ThumbColor
		{
			get
			{
				if (!Is24FormateEnable)
				{
					return "#8c8d8d";
				}
				return "#b8b8b8";
			}
		}

        public SettingsViewModel()
        {
            mSettingController = new SettingControllerImps(this);
            BindData();
        }

        /// <summary>
        /// Runs at construction and again after every successful update, so the label and switch
        /// follow the stored setting rather than the user's tap.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (Helpers.Settings.IS24Hour)
                {
                    TimeFormatText = LocalizationResources.use24HoursFormat;
                } else
                {
                    TimeFormatText = LocalizationResources.use12HoursFormat;
                }
                Is24FormateEnable = Helpers.Settings.IS24Hour;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// isChecked decides only the last argument, 24 or 12; both calls are otherwise the same.
        /// </summary>
        public void Hour24CheckedChange(bool isChecked)
        {
            try
            {
                // The overlay, the request and any alert all run on the UI thread.
                Device.BeginInvokeOnMainThread(async() =>
                {
                    try
                    {
                        if (CommonUtils.IsConnected)
                        {
                            // The loading overlay is dismissed by one of the two update callbacks, or
                            // by the catch below.
                            DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                            if (isChecked)
                            {
                                // Needs a selected language and location; if either is null the
                                // exception is logged and the overlay dismissed.
                                mSettingController.callUpdateSettingsAPI(CommonUtils.DeviceId, Device.RuntimePlatform, Helpers.Settings.NotifyStatus, Helpers.Settings.SelectedLanguage.Code, Helpers.Settings.Location.CityId.ToString(), 24);
                            }
                            else
                            {
                                mSettingController.callUpdateSettingsAPI(CommonUtils.DeviceId, Device.RuntimePlatform, Helpers.Settings.NotifyStatus, Helpers.Settings.SelectedLanguage.Code, Helpers.Settings.Location.CityId.ToString(), 12);
                            }

                        }
                        else
                        {
                            // Offline, no request is sent and no overlay is shown.
                            await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        ex.LogException();
                    }
                });
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }

		/// <summary>
		/// Rebinds before dismissing the overlay so the page shows the stored format when the
		/// success alert appears.
		/// </summary>
		public void onUpdateSettingsSuccess(Torreria.Models.Settings updateSettings)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    BindData();
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.settingsSuccess, LocalizationResources.ok);
                    
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

		/// <summary>
		/// The server message is shown as given after the overlay is dismissed.
		/// </summary>
		public void onUpdateSettingsFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert("", message, LocalizationResources.ok);

                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }
    }
}
