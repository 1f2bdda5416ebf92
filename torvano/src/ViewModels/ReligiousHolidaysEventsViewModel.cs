/*
 * Pages religious-holiday events from a controller. LoadData requests the current page for the
 * chosen calendar type, and the controller replies through the IEvents callbacks onEventsSuccess
 * or onEventsFailure, whose work is queued onto the UI thread. The constructor requests nothing;
 * loading begins when FilterData, RefreshData or LoadMore runs. FilterData is the reset path,
 * which empties both lists and starts again at page 1. Each page is formatted for display,
 * appended to eventsList, and EventsLst is rebuilt from it. An empty page sets IsLastPage, which
 * stops LoadMore until the next reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using FormsEssentials;
using Torreria.Controllers;
using Torreria.ControllerImpl;
using torvano.Helpers;
using Torreria.Models.Notification;
using Torreria.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using torvano.AppResources;


namespace torvano.ViewModels
{
    public class ReligiousHolidaysEventsViewModel : BaseViewModel, IEvents
    {
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadMoreCommand { get; private set; }

        /// <summary>
        /// 1-based number of the page most recently requested.
        /// </summary>
        private int page = 1;
        private bool IsLastPage = false;
        /// <summary>
        /// Built with this view model as its callback target.
        /// </summary>
        private EventsController mEventsViewControllers;

        private ObservableCollection<Events> _eventsLst;
        public ObservableCollection<Events> EventsLst
        {
            get
            {
                return _eventsLst;
            }
            set
            {
                _eventsLst = value;
                OnPropertyChanged(nameof(EventsLst));
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private bool _isListEmpty;
        public bool IsListEmpty
        {
            get
            {
                return _isListEmpty;
            }
            set
            {
                _isListEmpty = value;
                OnPropertyChanged(nameof(IsListEmpty));
            }
        }

        private bool _isPullRefreshing;
        public bool IsPullRefreshing
        {
            get
            {
                return _isPullRefreshing;
            }
            set
            {
                _isPullRefreshing = value;
                OnPropertyChanged(nameof(IsPullRefreshing));
            }
        }

        /// <summary>
        /// Chooses the type code sent to the API: "1" when true, "2" when false; it starts as true.
        /// Changing it does not reload anything, so FilterData has to run afterwards for the new
        /// type to show.
        /// </summary>
        private bool _isHijriEvents;
        public bool IsHijriEvents
        {
            get
            {
                return _isHijriEvents;
            }
            set
            {
                _isHijriEvents = value;
                OnPropertyChanged(nameof(IsHijriEvents));
            }
        }

        /// <summary>
        /// Every event loaded since the last reset; EventsLst is rebuilt from it.
        /// </summary>
        private List<Events> eventsList = new List<Events>();

        public ReligiousHolidaysEventsViewModel()
        {
          
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);
            mEventsViewControllers = new EventsControllerImpl(this);
            IsHijriEvents = true;
            page = 1;
        }
		public async void LoadData()
        {
            try
            {
                IsBusy = true;
                if (CommonUtils.IsConnected)
                {
                    // Page, device id and type code go to the controller; the answer comes back
                    // through the callbacks below.
                    mEventsViewControllers.callEventsAPI(page, CommonUtils.DeviceId, IsHijriEvents ? "1" : "2");
                }
                else
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // Offline, the LoadMore increment is undone so the same page is asked for next
                    // time; page 1 stays as it is.
                    if (page > 1) page--;
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                ex.LogException();
            }
        }

		public void onEventsSuccess(List<Events> eventsModel)
        {
            try
            {
                // Formatting and collection changes run on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // An empty page blocks further LoadMore calls until FilterData resets the
                    // list.
                    if (eventsModel.Count == 0)
                    {
                        IsLastPage = true;
                    }

                    foreach (var events in eventsModel)
                    {
                        // A Duration of 3 gives "(3 days)", using the localized word.
                        events.DayText = $"({events.Duration} {LocalizationResources.days})";

                        events.HijariDay = events.Day.ToString();
                        // Month name and year are split onto two lines for display.
                        events.HijariDate = $"{events.MonthName}{Environment.NewLine}{events.Year}";
                        try
                        {
                            // "10/04/2024" gives DayOfDate "10" and a Date of the month name over
                            // "2024". English mode uses the current culture, and Arabic mode uses
                            // ar-AE. A date that fails to parse is logged, and the event is still
                            // added without these two fields.
                            var georgianDate = DateTime.ParseExact(events.GeorgianDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            events.DayOfDate = georgianDate.Day.ToString();
                            events.Date = $"{(GlobalSettings.Language == Models.AppLanguage.English ? georgianDate.ToString("MMMM") : georgianDate.ToString("MMMM", new CultureInfo("ar-AE")))}{Environment.NewLine}{georgianDate.Year}";
                        }
                        catch (Exception ex)
                        {
                           ex.LogException();
                        } 
                    }

                    eventsList.AddRange(eventsModel);
                    EventsLst = new ObservableCollection<Events>(eventsList);

                });

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

		/// <summary>
		/// No message is shown; only the busy flags are cleared and the page is rolled back.
		/// </summary>
		public void onEventsFailure(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async() =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // The failed page is asked for again on the next load more.
                    if (page > 1) page--;
                });

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Pull-to-refresh takes the same reset path as a filter change.
        /// </summary>
        private void RefreshData(object obj)
        {
            IsPullRefreshing = true;
            FilterData();
        }

        /// <summary>
        /// EventsLst is emptied at once, so old entries disappear before the first new page
        /// arrives.
        /// </summary>
        public void FilterData()
        {
            try
            {
                page = 1;
                IsLastPage = false;
                eventsList.Clear();
                EventsLst = new ObservableCollection<Events>();
                LoadData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Same guard as the scroll trigger: nothing happens while a request is in flight or after
        /// an empty page.
        /// </summary>
        public void LoadMore(object obj)
        {
            try
            {
                if (IsLastPage || IsBusy) return;
                page++;
                LoadData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
