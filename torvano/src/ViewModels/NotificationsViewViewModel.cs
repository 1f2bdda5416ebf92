/*
 * Loads notifications one page at a time for this device, formats each item's title, Hijri date,
 * Gregorian date and icon, and accumulates every page into one bound list. Both controllers are
 * built with this instance, and their results come back through the success and failure methods,
 * which switch to the UI thread and clear IsBusy. LoadMore checks that flag, so a page is only
 * advanced after the previous request has settled. RefreshData empties the buffer and restarts
 * from page 1. The notification toggle stores the requested value in _isChecked and writes it to
 * Settings.NotifyStatus only when the settings callback reports success.
 */
using FormsEssentials;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.Notification;
using torvano.AppResources;
using torvano.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Torreria.Views;
using FormsEssentials.DependencyServices;

namespace torvano.ViewModels
{
    /// <summary>
    /// Paged notification list that also handles the notification setting through the ISetting
    /// callbacks.
    /// </summary>
    public class NotificationsViewViewModel : BaseViewModel, INotification, ISetting
    {
        /// <summary>
        /// 1-based page sent with the device id; LoadMore raises it before a request, and the
        /// offline and failure paths lower it again but never below 1.
        /// </summary>
        int page;
        /// <summary>
        /// Set when a page comes back empty; only RefreshData clears it, so until then LoadMore
        /// does nothing.
        /// </summary>
        bool IsLastPage;
        NotificationController mNotificationController;
        IsettingController mSettingController;

        ObservableCollection<Notification> _notificationLst;
        bool _isRefreshing;
        bool _isListEmpty;
        bool _isPullRefreshing;

        /// <summary>
        /// Holds the toggle value from the latest NotificationCheckedChange until
        /// onUpdateSettingsSuccess saves it; a second toggle before that reply overwrites it.
        /// </summary>
        bool _isChecked;

        public ICommand RefreshCommand { private set; get; }
        public ICommand LoadMoreCommand { private set; get; }

        /// <summary>
        /// Every page since the last refresh, in arrival order; NotificationLst is rebuilt from
        /// this list on each success.
        /// </summary>
        List<Notification> notificationsList = new List<Notification>();

        public NotificationsViewViewModel()
        {
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);
            mSettingController = new SettingControllerImps(this);
            mNotificationController = new NotificationControllerImpl(this);
            page = 1;

            // Page 1 is requested as soon as the view model is created.
            LoadData();
        }

        public async void LoadData()
        {
            try
            {
                // Set before the request; the callbacks, the offline branch and the catch below
                // clear it, so LoadMore ignores scroll events while a page is pending.
                IsBusy = true;
                if (CommonUtils.IsConnected)
                {
                    // Notifications are requested per device id, one page at a time.
                    mNotificationController.callNotificationAPI(CommonUtils.DeviceId, page);
                }
                else
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // LoadMore already raised the page before calling here, so it is lowered again
                    // as if the request had failed.
                    if (page > 1) page--;
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet,
                                        LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag keeps a thrown request from leaving LoadMore blocked; the page
                // number is left as it is here.
                IsBusy = false;
                ex.LogException();
            }

        }

        public void onNotificationsSuccess(List<Notification> notificationModel)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The flags are cleared before any item is formatted, so a malformed item
                        // caught below still leaves paging and the refresh spinner usable.
                        IsBusy = false;
                        IsPullRefreshing = false;
                        if (notificationModel.Count == 0)
                        {
                            // An empty page still reaches the rebind below, so the list is
                            // reassigned with the same items.
                            IsLastPage = true;
                        }

                        foreach (var notification in notificationModel)
                        {
                            // For example, a title "Ramadan" with duration 30 becomes "Ramadan (30"
                            // followed by the localized days word and ")".
                            notification.DisPlayTitle = string.Format("{0} ({1}{2})", notification.Title, notification.Duration, LocalizationResources.days);
                            var humanDate = notification.HijriDate;
                            // HijriDate must be in day/month/year form; fewer than three parts throws,
                            // and the catch drops the whole page.
                            var arrHumanDate = humanDate.Split('/');
                            var day = arrHumanDate[0];
                            var month = arrHumanDate[1];
                            var year = arrHumanDate[2];

                            // The numeric month part goes to CommonUtils.Higrimonthtoletter, and
                            // its result replaces that part; for example "05/09/1445" gives day
                            // "05", year "1445" and the helper's text between them.
                            var stLetter = CommonUtils.Higrimonthtoletter(month);

                            notification.EventHijriDate = string.Format("{0} {1} {2}", day, stLetter, year);

                            // If GeorgianDate cannot be parsed, dateValue stays DateTime.MinValue and
                            // is shown as "01 January 0001".
                            DateTime dateValue;
                            DateTime.TryParse(notification.GeorgianDate, out dateValue);

                            // "MMMM" writes the full month name in the current culture, and the
                            // same culture is used by TryParse above.
                            notification.EventGregorianDate = dateValue.ToString("dd MMMM yyyy");

                            // With a null Type, the Image property is never assigned.
                            if(notification.Type!=null)
                            {
                                // string.Equals is case-sensitive here, so a type such as "event"
                                // gets the generic icon.
                                if (notification.Type.Equals("Event"))
                                {
                                    notification.Image = "ic_event_more.png";
                                }
                                else if (notification.Type.Equals("Quote"))
                                {
                                    notification.Image = "ic_quote_more.png";
                                }
                                else
                                {
                                    notification.Image = "ic_noti.png";
                                }
                            }                        
                        }
                        // Items are appended only after the whole page is formatted, so a throw in
                        // the loop adds none of that page.
                        notificationsList.AddRange(notificationModel);
                        // The whole accumulated list is rebound each time a page arrives.
                        NotificationLst = new ObservableCollection<Notification>(notificationsList);
                    }
                    catch (Exception ex)
                    {
                        // A malformed item drops this page instead of escaping the main-thread callback.
                        ex.LogException();
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void onNotificationsFailure(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // The failed page is asked for again on the next load more.
                    if (page > 1) page--;
                    // An empty failure message closes quietly with no alert.
                    if (!string.IsNullOrEmpty(message))
                    {
                        await Application.Current.MainPage.DisplayAlert("", message,
                                        LocalizationResources.ok);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Bindable Properties

        /// <summary>
        /// Replaced as a whole on every page, so the bound view gets one property change per page
        /// instead of one per item.
        /// </summary>
        public ObservableCollection<Notification> NotificationLst
        {
            get => _notificationLst;
            set
            {
                _notificationLst = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        public bool IsListEmpty
        {
            get => _isListEmpty;
            set
            {
                _isListEmpty = value;
                OnPropertyChanged();
            }
        }

        public bool IsPullRefreshing
        {
            get => _isPullRefreshing;
            set
            {
                _isPullRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts again from page 1 with an empty buffer and paging enabled again.
        /// </summary>
        void RefreshData(object obj)
        {

            // Shows the pull-to-refresh spinner until a success or failure callback clears it.
            IsPullRefreshing = true;
            // A new list is assigned rather than cleared, so the items on screen stay until the
            // first page arrives and NotificationLst is rebuilt.
            notificationsList = new List<Notification>();
            page = 1;
            IsLastPage = false;
            LoadData();
        }

        /// <summary>
        /// The guard checks IsLastPage and IsBusy before the page is advanced, so only one request
        /// is pending at a time.
        /// </summary>
        void LoadMore(object obj)
        {
            try
            {
                if (IsLastPage == true || IsBusy)
                {
                    return;
                }
                page++;
                LoadData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region ISetting
        /// <summary>
        /// All work happens inside the main-thread lambda, so the outer catch only covers
        /// scheduling that lambda.
        /// </summary>
        public async void NotificationCheckedChange(bool isChecked)
        {
            try
            {
                // Runs on the UI thread because it shows a loading indicator and may display an
                // alert.
                Device.BeginInvokeOnMainThread(async ()=> {
                    if (CommonUtils.IsConnected)
                    {
                        // This loading indicator is dismissed only by the two settings callbacks;
                        // the offline branch never shows it.
                        DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                        // The requested value is kept so it can be saved only after the server
                        // confirms it.
                        _isChecked = isChecked;
                        if (isChecked)
                        {
                            // Sends the chosen status, and 24 when checked and 12 when unchecked;
                            // NotifyStatus is only updated on success.
                            mSettingController.callUpdateSettingsAPI(CommonUtils.DeviceId, Device.RuntimePlatform
                                , isChecked, Settings.SelectedLanguage.Code
                                , Settings.Location.CityId.ToString(), 24);
                        }
                        else
                        {
                            mSettingController.callUpdateSettingsAPI(CommonUtils.DeviceId, Device.RuntimePlatform
                                , isChecked, Settings.SelectedLanguage.Code
                                , Settings.Location.CityId.ToString(), 12);
                        }
                    }
                    else
                    {
                        // Offline, _isChecked and Settings.NotifyStatus are left unchanged and no
                        // request is made.
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet,
                                        LocalizationResources.ok);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Saves the value held in _isChecked, then dismisses the loading indicator shown by
        /// NotificationCheckedChange and confirms to the user.
        /// </summary>
        public void onUpdateSettingsSuccess(Torreria.Models.Settings updateSettings)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The local setting changes only after the server accepts the update.
                    Settings.NotifyStatus = _isChecked;
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.settingsSuccess,
                                        LocalizationResources.ok);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Settings.NotifyStatus keeps its previous value here, because only the success callback
        /// writes it.
        /// </summary>
        public void onUpdateSettingsFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    // Unlike the notification failure path, the message is shown even when it is
                    // empty.
                    await Application.Current.MainPage.DisplayAlert("", message,
                                        LocalizationResources.ok);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        #endregion
    }
}
