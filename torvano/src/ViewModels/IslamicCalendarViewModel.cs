/*
 * Drives a calendar screen through a controller that reports back via the calendarDetailApiSuccess
 * and calendarDetailApiFailure callbacks. Assigning SelectedDate fires a detail request for that
 * date. On success, the results are moved to the main thread, the Hijri month and year are stored
 * in Settings, and the prayer, quote and event collections and the Hijri date text are rebuilt.
 * The constructor must create the controller before it first sets SelectedDate, because the setter
 * calls the API at once. DownloadCommand opens a popup for the currently selected date.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.Home;
using Torreria.Models.IslamicCalendar;
using Torreria.Models.Notification;
using Torreria.Views;
using torvano.Helpers;
using torvano.Models;
using torvano.Popups;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class IslamicCalendarViewModel : BaseViewModel, IIslamicCalendar
    {
        private DateTime _selectedDate;
        private string _hijriDateText;
        private ObservableCollection<Prayer> _prayerData;
        private ObservableCollection<Events> _eventData;
        private ObservableCollection<Quotes> _quoteData;
        /// <summary>
        /// Created in the constructor and used by callCalendarDetailApi on every change of
        /// SelectedDate.
        /// </summary>
        public IIslamicCalendarController mCalendarDetailController;

        public ICommand DownloadCommand { private set; get; }

        public IslamicCalendarViewModel()
        {
            DownloadCommand = new Command(TapOnDownload);
            // This must run before the next line. Assigning SelectedDate calls
            // callCalendarDetailApi, which needs this controller. Without it, a null reference
            // would be caught and logged, and the first load would be lost.
            mCalendarDetailController = new IslamicCalendarControllerImpl(this);
            SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// This handler is async void, so nothing awaits it. Exceptions from opening the popup are
        /// caught and logged here.
        /// </summary>
        private async void TapOnDownload(object obj)
        {
            try
            {
                await NavigationServices.OpenPopupPage(new DownloadprayerPopup(SelectedDate), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void Popup_HijriAction()
        {
        }

        private void Popup_GregorianAction()
        {
        }

        /// <summary>
        /// The stored month and year come from SelectedDate rather than the dateTime argument; when
        /// called from the setter, the two are the same. DismissLoading runs right after the
        /// controller call returns, and again in both callbacks.
        /// </summary>
        public async void callCalendarDetailApi(DateTime dateTime)
        {
            try
            {
                IsBusy = true;
                // With the current culture set to en-US, a SelectedDate of 3 Jan 2024 stores
                // "January 2024" and "2024".
                Settings.MonthNameGreg = SelectedDate.ToString("MMMM yyyy");
                Settings.YearNameGreg = SelectedDate.ToString("yyyy");

                if (CommonUtils.IsConnected)
                {
                    DependencyService.Get<ICommonUtils>().ShowLoading();
                    // The date goes out as "yyyy-MM-dd", for example "2024-01-03". This line also
                    // reads SelectedLanguage, Location and LoginModel from Settings. If any of
                    // them is null, the exception lands in the catch below, which clears IsBusy
                    // and the loading indicator.
                    mCalendarDetailController.callCalendarDetailAPI(CommonUtils.ToConvertDateToString(dateTime, "yyyy-MM-dd"), Settings.SelectedLanguage.Code, Settings.Location.CityId.ToString(), Settings.LoginModel.UserId);
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                }
                else
                {
                    // IsBusy is cleared before the alert is awaited, so the busy state does not
                    // stay on while the alert is open.
                    IsBusy = false;
                    await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.LocalizationResources.noInternet, AppResources.LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// Calendars the detail API success.
        /// </summary>
        /// <param name="calendaeDetail">Calendae detail.</param>
        public void calendarDetailApiSuccess(IslamicCalendarModel calendaeDetail)
        {
            try
            {
                // Bound properties are updated only inside this main-thread block. The surrounding
                // try/catch covers only the scheduling, because the lambda runs later. Each list
                // builder therefore has its own try/catch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    IsBusy = false;
                    // For example, MonthName "Rajab" and Year "1445" store "Rajab 1445".
                    Settings.MonthNameCalendar = calendaeDetail.MonthName + " " + calendaeDetail.Year;
                    Settings.HijriYear = calendaeDetail.Year;
                    // PrayerListData is async void and may await an alert. The quote and event
                    // lists are built without waiting for it.
                    PrayerListData(calendaeDetail);
                    QuotesListData(calendaeDetail);
                    EventListData(calendaeDetail);
                    // Continuing the example, Day 3 gives "3 Rajab 1445".
                    HijriDateText = calendaeDetail.Day + " " + calendaeDetail.MonthName + " " + calendaeDetail.Year;
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Calendars the detail API failure.
        /// </summary>
        /// <param name="message">Message.</param>
        public void calendarDetailApiFailure(string message)
        {
            try
            {
                // The busy state and loading indicator are cleared before the server message is
                // shown. The existing prayer, quote and event data stay as they were.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = false;
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert("", message, AppResources.LocalizationResources.ok);
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Private Methods

        /// <summary>
        /// A null prayer list shows an error alert and returns, and an empty list changes nothing;
        /// in both cases the previous PrayerData stays bound. Any exception, including a failed
        /// time parse, is logged and also leaves PrayerData unchanged.
        /// </summary>
        private async void PrayerListData(IslamicCalendarModel calendaeDetail)
        {
            try
            {
                var prayerList = calendaeDetail.PrayerData;
                if (calendaeDetail.PrayerData == null)
                {
                    prayerList = new System.Collections.Generic.List<Prayer>();
                    await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.LocalizationResources.prayerErrorMsg, AppResources.LocalizationResources.ok);
                    return;
                }

                // ParseExact at the end of the loop needs each PrayerTime to match this pattern
                // exactly, for example "5:12 AM" for h:mm tt or "05:12" for HH:mm. A mismatch
                // throws a FormatException, which the catch below logs.
                string timeFormat = "h:mm tt";
                if (Settings.IS24Hour)
                {
                    timeFormat = "HH:mm";
                }

                // The culture matters because the AM/PM designators matched by "tt" differ between
                // ar-AE and en-US.
                CultureInfo cultureInfo;
                if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
                {
                    cultureInfo = new CultureInfo("ar-AE");
                }
                else
                {
                    cultureInfo = new CultureInfo("en-US");
                }

                if (prayerList.Count > 0)
                {
                    // Dates may arrive with or without leading zeros, so four forms are tried:
                    // for 3 Jan 2024 these are "01/03/2024", "1/03/2024", "01/3/2024" and
                    // "1/3/2024".
                    string FirstFormat = SelectedDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    string SecondFormat = SelectedDate.ToString("M/dd/yyyy", CultureInfo.InvariantCulture);
                    string ThirdFormat = SelectedDate.ToString("MM/d/yyyy", CultureInfo.InvariantCulture);
                    string FourthFormat = SelectedDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                    // The date filter applies only when there are six or more entries; with fewer,
                    // every entry is kept as is. The comparison is plain string equality against
                    // the four forms. A PGDate written in another layout, such as "2024-01-03",
                    // never matches and is dropped.
                    prayerList = prayerList.Count >= 6 ? prayerList.Where(x => x.PGDate == FirstFormat || x.PGDate == SecondFormat || x.PGDate == ThirdFormat || x.PGDate == FourthFormat).ToList() : prayerList;

                    foreach (var item in prayerList)
                    {
                        // Sunrise is matched by the literal 2, while the others use PrayerEnums.
                        // An unknown id gets only the generic image; its PrayerType and
                        // AutomationPropertyName are left untouched.
                        if (item.PrayerTypeId == (int)PrayerEnums.Fajr)
                        {
                            item.Image = "ic_fajr";
                            item.PrayerType = AppResources.LocalizationResources.fajr;
                            item.AutomationPropertyName = "Fajr";
                        }
                        else if (item.PrayerTypeId == 2)
                        {
                            item.Image = "ic_sunrise";
                            item.PrayerType = AppResources.LocalizationResources.sunrise;
                            item.AutomationPropertyName = "Sunrise";
                        }
                        else if (item.PrayerTypeId == (int)PrayerEnums.Dhuhr)
                        {
                            item.Image = "ic_duhr";
                            item.PrayerType = AppResources.LocalizationResources.duhr;
                            item.AutomationPropertyName = "Duhr";
                        }
                        else if (item.PrayerTypeId == (int)PrayerEnums.Asr)
                        {
                            item.Image = "ic_asr";
                            item.PrayerType = AppResources.LocalizationResources.asr;
                            item.AutomationPropertyName = "Asr";
                        }
                        else if (item.PrayerTypeId == (int)PrayerEnums.Maghrib)
                        {
                            item.Image = "ic_maghrib";
                            item.PrayerType = AppResources.LocalizationResources.maghrib;
                            item.AutomationPropertyName = "Maghrib";
                        }
                        else if (item.PrayerTypeId == (int)PrayerEnums.Isha)
                        {
                            item.Image = "ic_isha";
                            item.PrayerType = AppResources.LocalizationResources.isha;
                            item.AutomationPropertyName = "Isha";
                        }
                        else
                        {
                            item.Image = "ic_otherPrayer";
                        }

                        // Both assignments change the model's items in place. The converted text
                        // is what must match timeFormat.
                        item.PrayerTime = CommonUtils.ToConvert24to12(item.PrayerTime);
                        item.PrayerDateTime = DateTime.ParseExact(item.PrayerTime, timeFormat, cultureInfo);
                    }

                    // The parsed values carry only a time of day, and ParseExact fills in today's
                    // date. The sort therefore orders by clock time alone.
                    prayerList = prayerList.OrderBy(x => x.PrayerDateTime).ToList();
                    // A new collection replaces the old one, so the view is notified through the
                    // PrayerData setter.
                    PrayerData = new ObservableCollection<Prayer>(prayerList);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The result always holds exactly one item. It uses the first event's OccationName, or the
        /// no-event text when the list is null or empty or that name is empty. Any events after the
        /// first are ignored.
        /// </summary>
        private void EventListData(IslamicCalendarModel calendaeDetail)
        {
            try
            {
                var events = new ObservableCollection<Events>();
                if (calendaeDetail.EventsData != null && calendaeDetail.EventsData.Count > 0)
                {
                    var eventDetail = calendaeDetail.EventsData[0];
                    events.Add(new Events()
                    {
                        Title = !string.IsNullOrEmpty(eventDetail.OccationName) ? eventDetail.OccationName : AppResources.LocalizationResources.errorNoEvent
                    });
                }
                else
                {
                    events.Add(new Events()
                    {
                        Title = AppResources.LocalizationResources.errorNoEvent
                    });
                }

                EventData = new ObservableCollection<Events>(events);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Like the event list, this always yields exactly one item: the first quote's title and
        /// description, or the no-quotes text with no description. Any further quotes are ignored.
        /// </summary>
        private async void QuotesListData(IslamicCalendarModel calendaeDetail)
        {
            try
            {
                try
                {
                    var quotesDatas = new System.Collections.Generic.List<Quotes>();
                    if (calendaeDetail.QuoteData != null && calendaeDetail.QuoteData.Count > 0)
                    {
                        var quote = calendaeDetail.QuoteData[0];
                        quotesDatas.Add(new Quotes()
                        {
                            Title = quote.Title,
                            Description = quote.Description
                        });
                    }
                    else
                    {
                        quotesDatas.Add(new Quotes()
                        {
                            Title = AppResources.LocalizationResources.errorNoQuotes
                        });
                    }

                    QuotesData = new ObservableCollection<Quotes>(quotesDatas);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Every assignment, including the constructor's and a repeat of the same date, starts a
        /// new request. The request starts before PropertyChanged is raised.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                callCalendarDetailApi(_selectedDate);
                OnPropertyChanged("SelectedDate");
            }
        }

        public string HijriDateText
        {
            get { return _hijriDateText; }
            set
            {
                _hijriDateText = value;
                OnPropertyChanged("HijriDateText");
            }
        }

        public ObservableCollection<Prayer> PrayerData
        {
            get { return _prayerData; }
            set
            {
                _prayerData = value;
                OnPropertyChanged("PrayerData");
            }
        }

        public ObservableCollection<Events> EventData
        {
            get { return _eventData; }
            set
            {
                _eventData = value;
                OnPropertyChanged("EventData");
            }
        }

        public ObservableCollection<Quotes> QuotesData
        {
            get { return _quoteData; }
            set
            {
                _quoteData = value;
                OnPropertyChanged("QuotesData");
            }
        }

        /// <summary>
        /// A new CultureInfo is returned on each read. It is chosen from GlobalSettings.Language,
        /// while PrayerListData uses Settings.SelectedLanguage.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                return GlobalSettings.Language == AppLanguage.Arabic ? new CultureInfo("ar-AE") : new CultureInfo("en-US");
            }
        }

        #endregion
    }
}
