/*
 * Loads a paged list of events through NotificationController, passing itself as the INotification
 * callback and the type argument "2". LoadData sets IsBusy and asks for the current page; results
 * come back through onNotificationsSuccess or onNotificationsFailure, which switch to the main
 * thread before touching state. page, IsLastPage and IsBusy are shared by the commands. LoadMore
 * advances page only when not busy and not at the end, RefreshData restarts at page 1, and failure
 * or no connection steps page back. A page-1 success replaces the collected items and later pages
 * append, each item getting display title and date strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FormsEssentials;
using Torreria.Controllers;
using Torreria.Models.Notification;
using Torreria.Views;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class GregorianEventsViewModel : FormsEssentials.BaseViewModel, INotification
    {
        /// <summary>
        /// All items received so far; NotificationLst is rebuilt from it after each success.
        /// </summary>
        List<Notification> notificationsList = new List<Notification>();
        /// <summary>
        /// One-based number of the most recently requested page.
        /// </summary>
        int page;
        /// <summary>
        /// Set when a page comes back empty; stops LoadMore until RefreshData clears it.
        /// </summary>
        bool IsLastPage;
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadMoreCommand { get; private set; }
        NotificationController mNotificationController;
        ObservableCollection<Notification> _notificationLst;
        bool _isRefreshing ;
        bool _isListEmpty ;
        bool _isPullRefreshing;
        public GregorianEventsViewModel()
        {
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);

            // The controller is given this instance, so its results arrive through the
            // INotification methods below.
            mNotificationController = new Torreria.ControllerImpl.NotificationControllerImpl(this);
            page = 1;
            LoadData();
        }

        /// <summary>
        /// IsBusy is reset on an exception here, and offline before the alert, so LoadMore is not
        /// blocked.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                IsBusy = true;
                if (CommonUtils.IsConnected)
                {

                    // IsBusy stays true until a callback clears it, so LoadMore is ignored while
                    // this request is pending.
                    mNotificationController.callEventAPI(page, CommonUtils.DeviceId, "2");
                }
                else
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // Steps back so the page that was not fetched is asked for again, e.g. 3 back
                    // to 2; page 1 is never lowered.
                    if (page > 1) page--;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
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
                        IsBusy = false;
                        IsPullRefreshing = false;

                        // Only a first-page result starts the list over, so after a
                        // pull-to-refresh the old items stay shown until that result arrives.
                        if (page == 1)
                        {
                            notificationsList.Clear();
                        }

                        // An empty page stops LoadMore until pull-to-refresh clears the flag.
                        if (notificationModel.Count == 0)
                        {
                            IsLastPage = true;
                        }

                        foreach (var notification in notificationModel)
                        {


                            // For example, Title "X" with Duration 3 becomes "X (3", then the
                            // localized days text, then ")".
                            notification.DisPlayTitle = $"{notification.Title} ({notification.Duration}{LocalizationResources.days})";

                            string hijridate = notification.HijriDate;
                            // Expects day/month/year; a malformed HijriDate throws, and the catch
                            // below drops the page.
                            string[] dateArr = hijridate.Split('/');
                            string dates = dateArr[0];
                            string months = dateArr[1];
                            string years = dateArr[2];

                            // The month part goes through CommonUtils.Higrimonthtoletter, and the
                            // result sits between day and year, separated by single spaces.
                            var month = CommonUtils.Higrimonthtoletter(months);
                            notification.EventHijriDate = $"{ dates} { month} {years}";


                            // A GeorgianDate that does not parse leaves DateTime.MinValue, which
                            // formats as day 01 of the first month of year 0001. Parsing and the
                            // month name follow the current culture.
                            DateTime.TryParse(notification.GeorgianDate, out var EventDateTime);
                            notification.EventGregorianDate = EventDateTime.ToString("dd MMMM yyyy");
                        }

                        notificationsList.AddRange(notificationModel);
                        // Assigning a new collection makes the setter raise NotificationLst, so
                        // the bound list is replaced whole.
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
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", message, LocalizationResources.ok);
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public ObservableCollection<Notification> NotificationLst
        {
            get => _notificationLst;
            set
            {
                _notificationLst = value;
                OnPropertyChanged(nameof(NotificationLst));
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsListEmpty
        {
            get => _isListEmpty;
            set
            {
                _isListEmpty = value;
                OnPropertyChanged(nameof(IsListEmpty));
            }
        }

        public bool IsPullRefreshing
        {
            get => _isPullRefreshing;
            set
            {
                _isPullRefreshing = value;
                OnPropertyChanged(nameof(IsPullRefreshing));
            }
        }
        void RefreshData(object obj)
        {
            // page and IsLastPage are reset before loading, so a list that had reached its end can
            // page again.
            IsPullRefreshing = true;
            page = 1;
            IsLastPage = false;
            LoadData();
        }

        void LoadMore(object obj)
        {
            try
            {
                // Returning while busy keeps repeated triggers from advancing page more than once
                // per pending request.
                if (IsLastPage || IsBusy)
                    return;

                page += 1;

                LoadData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
    }
}
