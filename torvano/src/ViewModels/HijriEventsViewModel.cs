/*
 * Loads a paged list of events through NotificationController with the type argument "1",
 * receiving results through its own INotification methods. LoadData marks IsBusy and asks for the
 * current page. The success and failure callbacks move to the main thread, clear the busy and
 * pull-refresh flags, and either merge the page or step page back and alert. LoadMore and
 * RefreshData share page, IsLastPage and IsBusy to decide what to request next. A first page
 * replaces the collected items, later pages append, and NotificationLst is rebuilt after every
 * success.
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
    public class HijriEventsViewModel : FormsEssentials.BaseViewModel, INotification
    {
        /// <summary>
        /// Every item received across pages; the bound collection is rebuilt from it.
        /// </summary>
        List<Notification> notificationsList = new List<Notification>();
        int page;
        /// <summary>
        /// True after an empty page; LoadMore does nothing until RefreshData resets it.
        /// </summary>
        bool IsLastPage;
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadMoreCommand { get; private set; }
        NotificationController mNotificationController;
        ObservableCollection<Notification> _notificationLst;
        bool _isRefreshing ;
        bool _isListEmpty ;
        bool _isPullRefreshing;
        public HijriEventsViewModel()
        {
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);

            // Passing this instance routes the controller's results to onNotificationsSuccess and
            // onNotificationsFailure.
            mNotificationController = new Torreria.ControllerImpl.NotificationControllerImpl(this);
            page = 1;
            LoadData();
        }

        /// <summary>
        /// Sets IsBusy before the call; offline it is cleared again before the alert, so a later
        /// refresh or load more is not blocked.
        /// </summary>
        public async void LoadData()
        {
            IsBusy = true;
            if (CommonUtils.IsConnected)
            {

                // The busy flag stays set until one of the callbacks clears it, which keeps
                // LoadMore from firing a second request meanwhile.
                mNotificationController.callEventAPI(page, CommonUtils.DeviceId, "1");
            }
            else
            {
                IsBusy = false;
                IsPullRefreshing = false;
                // The page that could not be requested is stepped back, e.g. 2 becomes 1, so the
                // next load more asks for it again.
                if (page > 1) page--;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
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

                        // The accumulated list is cleared only when a first-page result arrives,
                        // so refreshed data replaces the old items at that point.
                        if (page == 1)
                        {
                            notificationsList.Clear();
                        }

                        // An empty page ends paging until pull-to-refresh resets IsLastPage.
                        if (notificationModel.Count == 0)
                        {
                            IsLastPage = true;
                        }

                        foreach (var notification in notificationModel)
                        {


                            // The title gains the duration and the localized days text in
                            // parentheses, e.g. "X (3" + days + ")".
                            notification.DisPlayTitle = $"{notification.Title} ({notification.Duration}{LocalizationResources.days})";

                            string hijridate = notification.HijriDate;
                            // HijriDate must be day/month/year; fewer parts throw, and the catch
                            // below drops the page.
                            string[] dateArr = hijridate.Split('/');
                            string dates = dateArr[0];
                            string months = dateArr[1];
                            string years = dateArr[2];

                            // The day, the converted month text and the year are joined with
                            // single spaces.
                            var month = CommonUtils.Higrimonthtoletter(months);
                            notification.EventHijriDate = $"{ dates} { month} {years}";

                            // If GeorgianDate does not parse, DateTime.MinValue is formatted
                            // instead, giving day 01 of year 0001 in the current culture.
                            DateTime.TryParse(notification.GeorgianDate, out var EventDateTime);
                            notification.EventGregorianDate = EventDateTime.ToString("dd MMMM yyyy");
                        }

                        notificationsList.AddRange(notificationModel);
                        // A fresh collection is assigned so the setter notifies the view of the
                        // whole list.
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
            // Resetting page and IsLastPage lets a list that had ended load further pages again.
            IsPullRefreshing = true;
            page = 1;
            IsLastPage = false;
            LoadData();
        }

        void LoadMore(object obj)
        {
            try
            {
                // Ignored while a request is pending or after an empty page, so page advances at
                // most once per request.
                if (IsLastPage || IsBusy)
                {
                    return;
                }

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
