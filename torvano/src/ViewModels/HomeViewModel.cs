/*
 * Drives the home screen: today's prayer times with the next prayer highlighted and counted down,
 * a quote of the day, a calendar line, the city label and the nearest mosque, plus taps that open
 * other pages. The constructor creates controllers that take this object as their view, and they
 * report back through the success and failure methods below, most of which hop onto the UI thread.
 * Startup first binds whatever prayer rows are already stored. The login request then leads to
 * onLoginSuccess, which requests calendar details, and calendarDetailApiSuccess replaces the
 * stored rows and binds again. BindData picks the first prayer later than the clock, or falls back
 * to the next day's rows, and sets RemainingDateTime, which a one-second periodic task counts
 * down. State is shared through Settings (login, location, language, clock format) and the prayer
 * table behind DataManager<Prayer>.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.City;
using Torreria.Models.Home;
using Torreria.Models.IslamicCalendar;
using Torreria.Models.Mosque;
using Torreria.Models.PrayerGraph;
using Plugin.FirebasePushNotification;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using torvano.Pages;
using torvano.WidgetIOS;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    /// <summary>
    /// Implements five view interfaces so that the home, calendar, city, mosque and location
    /// controllers can call back into this one view model; each controller is constructed with this
    /// as its view.
    /// </summary>
    public class HomeViewModel : BaseViewModel, Torreria.Views.IHome, Torreria.Views.IIslamicCalendar,
                                 Torreria.Views.ICityPick, Torreria.Views.IMosque, Torreria.Views.ILocation
    {
        /// <summary>
        /// Backing fields for the bound properties below; each setter raises a change notification
        /// under the property's own name.
        /// </summary>
        ObservableCollection<Prayer> _prayers;
        string _city, _time, _remainingTime, _quoteOfDay, _name, _date;
        public ICommand TimeCommand { get; private set; }
        public ICommand QiblaCommand { get; private set; }
        public ICommand PrayersCommand { get; private set; }
        public ICommand CityCommand { get; private set; }
        public ICommand QuoteCommand { get; private set; }
        public ICommand SearchCommand { get; set; }
        public ICommand MosqueCommand { get; private set; }

        /// <summary>
        /// Holds the token source made by the most recent QueuePeriodicTask call; the periodic loop
        /// reads this field on every pass rather than a local copy.
        /// </summary>
        CancellationTokenSource cts;
        /// <summary>
        /// Every token source made by CreateCancellationTokenSource is added here and kept for the
        /// life of the view model.
        /// </summary>
        private readonly List<CancellationTokenSource> _cts = new List<CancellationTokenSource>();
        /// <summary>
        /// The day whose prayer rows are shown and whose date is sent to the calendar request;
        /// BindData resets it to DateTime.Now on every call, so a rebind after midnight moves to
        /// the new day.
        /// </summary>
        public DateTime SelectedDate = DateTime.Now;

        Torreria.Controllers.IHomeController mHomeController;
        public IIslamicCalendarController mCalendarDetailController;

        /// <summary>
        /// The last calendar response passed to calendarDetailApiSuccess; BindData reads its first
        /// quote and its day, month name and year, and stays null until that response arrives.
        /// </summary>
        IslamicCalendarModel calendarDetails;

        private CityPickController mcityController;
        private Torreria.Controllers.ILocationDetectionController mlocationcontroller;

        /// <summary>
        /// Nearby mosques from the last successful mosque response, in the order received; the
        /// label and the map tap both use only the first entry.
        /// </summary>
        public List<Mosque> arrayMosqueList;

        public Torreria.ControllerImpl.MosqueControllerImpl mMosqueViewController;


        /// <summary>
        /// The controllers must exist before BindData and the four request calls, because those
        /// calls and the callbacks go through them. BindData runs first so stored rows show before
        /// any network reply.
        /// </summary>
        public HomeViewModel()
        {
            TimeCommand = new Command(TapOnTime);
            QiblaCommand = new Command(TapOnQibla);
            PrayersCommand = new Command(TapOnPrayers);
            CityCommand = new Command(TapOnCity);
            QuoteCommand = new Command(TapOnQuotes);
            MosqueCommand = new Command(TapOnMosque);
            // Starts visible; nothing else in this class changes it.
            IsVisibleRemaingTime = true;
            mcityController = new CityPickControllerImpl(this);
            mHomeController = new HomeControllerImpl(this);
            mCalendarDetailController = new IslamicCalendarControllerImpl(this);

            mlocationcontroller = new Torreria.ControllerImpl.LocationDetectionControllerImpl(this);

            BindData();
            CallLoginApi();
            CallLocationApi();
            CallForMosque();
            // A refreshed push token is saved to Settings before the login request runs again, so
            // CallLoginApi sends the new token instead of the saved or placeholder one.
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                Settings.FCMToken = p.Token;
                CallLoginApi();
            };
            // Unsubscribing first under the same subscriber and message name keeps at most one
            // refresh handler per subscriber. The handler shows the loading indicator, which
            // calendarDetailApiSuccess or calendarDetailApiFailure later dismisses.
            MessagingCenter.Unsubscribe<string>(this, "RefreshPrayerApiDashboard");
            MessagingCenter.Subscribe<string>(this, "RefreshPrayerApiDashboard", (sender) =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                    CallCalendarDetailApi();
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
            // The subscriber key here is the literal "4", not this, so the unsubscribe removes a
            // handler that any instance registered under that key. On a language change the
            // location and city lists are requested again.
            MessagingCenter.Unsubscribe<string>("4", "ChangedLanguage");
            MessagingCenter.Subscribe<string>("4", "ChangedLanguage", (sender) =>
            {
                try
                {
                    CallCityAPI();
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }

            });
            // The tick only queues UpdateRemainingTime() on the UI thread; the loop keeps running
            // until the token source is cancelled.
            QueuePeriodicTask(TimeSpan.FromSeconds(1), async token =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(UpdateRemainingTime);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }
        /// <summary>
        /// Requests location detection only when a connection is reported. The reply arrives in
        /// onLocationDetectionSuccess, which stores the location in Settings; without a connection
        /// nothing is requested and no message is shown.
        /// </summary>
        void CallLocationApi()
        {


            try
            {
                if (CommonUtils.IsConnected)
                {
                    mlocationcontroller.callLocationDetectionAPI("", "", Settings.SelectedLanguage.Code);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Opens external map directions to the first mosque in arrayMosqueList, built from its
        /// latitude and longitude with an empty start address. With no mosques loaded the tap does
        /// nothing.
        /// </summary>
        private async void TapOnMosque(object obj)
        {
            try
            {
                if(arrayMosqueList != null && arrayMosqueList.Count > 0)
                {
                    var lat = arrayMosqueList[0].Latitude;
                    var lng = arrayMosqueList[0].Longitude;
                    string uri = $"http://maps.google.com/maps?saddr=&daddr=" + lat + "," + lng;
                    await CommonUtils.OpenURLAsync(uri);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Creates a new mosque controller on every call and requests nearby mosques with fixed
        /// arguments and the selected language code; the result lands in onNearByMosqueSuccess.
        /// </summary>
        private void CallForMosque()
        {
            try
            {
                mMosqueViewController = new MosqueControllerImpl(this);
                mMosqueViewController.callNearByMosqueAPI("", "", 10, 1,
                                                          false, false, 0, Settings.SelectedLanguage.Code);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Called from the language-change handler. The whole body runs on the UI thread, and the
        /// connection check there decides whether location detection and the city list are both
        /// requested again with the new language.
        /// </summary>
        private void CallCityAPI()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (CommonUtils.IsConnected)
                    {
                        mlocationcontroller.callLocationDetectionAPI("", "", Settings.SelectedLanguage.Code);
                        mcityController.callCityPickAPI(CommonUtils.DeviceId, 1);
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }
        private async void TapOnQuotes(object obj)
        {
            try
            {
                await NavigationServices.OpenPage(new QuoteListPage());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private async void TapOnCity(object obj)
        {
            try
            {
                await NavigationServices.OpenPage(new CityChoicePage());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// ToList copies the current rows into a new list, so later rebinds that replace Prayers do
        /// not change what the opened page received. If Prayers is still null, ToList throws and
        /// the catch logs it.
        /// </summary>
        private async void TapOnPrayers(object obj)
        {
            try
            {
                await NavigationServices.OpenPage(new PrayerPage(Prayers.ToList()));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Unlike the other tap handlers, this one has no try/catch around the navigation.
        /// </summary>
        private async void TapOnQibla(object obj)
        {
            await NavigationServices.OpenPage(new QiblaPage());
        }
        private async void TapOnTime(object obj)
        {
            try
            {
                await NavigationServices.OpenPage(new IslamicCalendarPage());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Delegate
        /// <summary>
        /// Sends the login request with the device id, push token, platform name, city id and
        /// language code. The result arrives in onLoginSuccess or onLoginFailure, which dismiss the
        /// loading indicator shown here.
        /// </summary>
        private void CallLoginApi()
        {
            try
            {
                if (CommonUtils.IsConnected)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                    });
                    var FCMToken = Settings.FCMToken;
                    // When no push token has been stored yet, a fixed placeholder string is sent
                    // in its place.
                    if (string.IsNullOrEmpty(FCMToken))
                    {
                        FCMToken = "1234567";
                    }
                    // The saved city id is sent when a location exists and its string form is
                    // non-empty; otherwise city "1" is sent, the same fallback that
                    // CallCalendarDetailApi uses.
                    if (Settings.Location != null)
                    {
                        if (!string.IsNullOrEmpty(Settings.Location.CityId.ToString()))
                        {
                            mHomeController.callLoginAPI(CommonUtils.DeviceId, FCMToken, Device.RuntimePlatform,
                                                          Settings.Location.CityId.ToString(), Settings.SelectedLanguage.Code);
                        }
                        else
                        {
                            mHomeController.callLoginAPI(CommonUtils.DeviceId, FCMToken, Device.RuntimePlatform,
                                                          "1", Settings.SelectedLanguage.Code);
                        }
                    }
                    else
                    {
                        mHomeController.callLoginAPI(CommonUtils.DeviceId, FCMToken, Device.RuntimePlatform,
                                                      "1", Settings.SelectedLanguage.Code);
                    }
                }
                else
                {
                    // Without a connection the loading indicator is dismissed and a no-internet
                    // alert is shown, and no request is made.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        await NavigationServices.DisplayAlert(LocalizationResources.noInternet,
                                                              LocalizationResources.ok, CommonUtils.CommonAlertConfig());
                    });
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// The date is converted to UTC before it is formatted. For example, 02:00 local on the 5th
        /// at a +04:00 offset becomes 22:00 UTC on the 4th, so the request names the 4th while
        /// BindData filters rows by the local date.
        /// </summary>
        public void CallCalendarDetailApi()
        {
            // This reads Settings.LoginModel without a null check, so it is expected to run after
            // login has set LoginModel. With no saved location it asks for city "1", as the login
            // does. The "RefreshPrayerApiDashboard" handler calls it directly.
            mCalendarDetailController.callCalendarDetailAPI(SelectedDate.ToUniversalTime().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                                            Settings.SelectedLanguage.Code, Settings.Location?.CityId.ToString() ?? "1", Settings.LoginModel.UserId);
        }

        /// <summary>
        /// Rebuilds every bound value from stored data: the quote, city, the prayer list for
        /// SelectedDate, the highlighted next prayer, the countdown start and the calendar line. It
        /// runs at startup, after each calendar response, and from the countdown once it runs out.
        /// </summary>
        void BindData()
        {
            SelectedDate = DateTime.Now;
            try
            {
                // Only the first quote is used, with title, description and author each on its own
                // line; with no response or an empty quote list, the localized no-quotes text is
                // shown.
                if (calendarDetails != null && calendarDetails.QuoteData != null && calendarDetails.QuoteData.Count > 0)
                {
                    QuoteOfDay = (calendarDetails.QuoteData[0].Title + "\r\n" +
                                  calendarDetails.QuoteData[0].Description + "\r\n" +
                                  calendarDetails.QuoteData[0].Author);
                }
                else
                {
                    QuoteOfDay = LocalizationResources.errorNoQuotes;
                }
                // Prayer times are parsed and formatted with this pattern and culture, so both
                // must match what CommonUtils.ToConvert24to12 produces for the current 12/24-hour
                // setting and language.
                String calendarFormat = Settings.IS24Hour ? "HH:mm" : "h:mm tt";
                CultureInfo provider = (Settings.SelectedLanguage.Language == AppLanguage.Arabic) ? new CultureInfo("ar-AE") : new CultureInfo("en-US");
                // Becomes null when no location is saved; the city pick callback can set it again
                // later.
                City = Settings.Location?.CityName;
                try
                {
                    //Copy to extended widget data to display it on widgets of IOS 
                    IOSWidgetSettings.SetSharedLanguage((int)Settings.SelectedLanguage.Language);
                    // When Settings.Location is null, this read throws, and the empty catch skips
                    // the database path call below as well; binding continues either way.
                    IOSWidgetSettings.SetSharedCityId(Settings.Location.CityId);
                    IOSWidgetSettings.SetSharedDbConnection(DataManager<Prayer>.Instance.dbConn.DatabasePath);
                }
                catch (Exception ex)
                {
                }
                // Every stored row is parsed as "MM/dd/yyyy", the server's form, whatever the
                // device's date separator. One malformed PGDate throws and the outer catch skips
                // the whole bind. The stored table holds only the latest calendarDetailApiSuccess
                // response, since that handler deletes all rows before inserting.
                List<Prayer> PrayerList = DataManager<Prayer>.Instance.GetAll().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", CultureInfo.InvariantCulture) == SelectedDate.Date).ToList();
                Prayer NextPrayerModel = null;
                foreach (Prayer model in PrayerList)
                {
                    // Each known prayer type gets its icon, automation name and localized label,
                    // and its raw time is copied to the iOS widget settings before it is converted
                    // below. Type 2 is handled through a literal rather than through PrayerEnums.
                    if (model.PrayerTypeId == (int)PrayerEnums.Fajr)
                    {
                        model.Image = "ic_fajr";
                        model.AutomationPropertyName = "Fajr";
                        model.PrayerType = LocalizationResources.fajr;
                        try
                        {
                            IOSWidgetSettings.SetSharedFajirData(model.PrayerTime);//Copy Fajir data to extended widget shared settings to display it on widgets of IOS 
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (model.PrayerTypeId == 2)
                    {
                        model.Image = "ic_sunrise";
                        model.AutomationPropertyName = "Sunrise";
                        model.PrayerType = LocalizationResources.sunrise;
                        try
                        {
                            IOSWidgetSettings.SetSharedSunriseData(model.PrayerTime);//Copy sunrise data to extended widget shared settings to display it on widgets of IOS 

                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Dhuhr)
                    {
                        model.Image = "ic_duhr";
                        model.AutomationPropertyName = "Duhr";
                        model.PrayerType = LocalizationResources.duhr;
                        try
                        {
                            IOSWidgetSettings.SetSharedDuharData(model.PrayerTime);//Copy Duhar data to extended widget shared settings to display it on widgets of IOS 
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Asr)
                    {
                        model.Image = "ic_asr";
                        model.AutomationPropertyName = "Asr";
                        model.PrayerType = LocalizationResources.asr;
                        try
                        {
                            IOSWidgetSettings.SetSharedAsrData(model.PrayerTime);//Copy Asr data to extended widget shared settings to display it on widgets of IOS 

                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Maghrib)
                    {
                        model.Image = "ic_maghrib";
                        model.AutomationPropertyName = "Maghrib";
                        model.PrayerType = LocalizationResources.maghrib;
                        try
                        {
                            IOSWidgetSettings.SetSharedMagrebData(model.PrayerTime);//Copy Maghreb data to extended widget shared settings to display it on widgets of IOS
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Isha)
                    {
                        model.Image = "ic_isha";
                        model.AutomationPropertyName = "Isha";
                        model.PrayerType = LocalizationResources.isha;
                        try
                        {
                            IOSWidgetSettings.SetSharedIshaData(model.PrayerTime);//Copy isha data to extended widget shared settings to display it on widgets of IOS
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        // Rows of any other type keep the PrayerType they were stored with.
                        model.Image = "ic_otherPrayer";
                        model.AutomationPropertyName = "Other Prayers";
                    }
                    // The time is rewritten in place and must then parse with calendarFormat and
                    // provider. If any row fails, ParseExact throws, the outer catch dismisses the
                    // loading indicator, and no bound value is updated.
                    model.PrayerTime = CommonUtils.ToConvert24to12(model.PrayerTime);
                    model.PrayerDateTime = DateTime.ParseExact(model.PrayerTime, calendarFormat, provider);
                }
                // Sorting by time means the first row later than the clock in the loop below is
                // the nearest upcoming prayer.
                PrayerList = PrayerList.OrderBy(x => x.PrayerDateTime).ToList();
                foreach (Prayer model in PrayerList)
                {
                    var TTime = DateTime.ParseExact(model.PrayerTime, calendarFormat, provider);
                    // Every row starts with the white resource, and only the row chosen as next is
                    // changed to yellow, so at most one row is highlighted.
                    model.CellColor = Application.Current.Resources["white"].ToString();
                    if (NextPrayerModel == null)
                    {
                        // The current clock time is formatted and reparsed with the prayers'
                        // culture, so its AM/PM marker is kept; it carries today's date and drops
                        // seconds; TTime from ParseExact also carries today's date, so the
                        // comparison works on time of day only.
                        // Example: at 13:05:40 the left side is 13:05:00 today, and a 13:05 prayer
                        // is not yet in the past.
                        if (DateTime.Parse(DateTime.Now.ToString(calendarFormat, provider), provider) < TTime)
                        {
                            model.IsNextPrayer = true;
                            model.CellColor = AppColorResources.yellow;
                            NextPrayerModel = model;
                        }
                    }
                }
                // Replacing the whole collection, rather than editing it, raises a single Prayers
                // change for the list binding.
                Prayers = new ObservableCollection<Prayer>(PrayerList);
                // The check uses GlobalSettings.Language while the parsing culture above uses
                // Settings.SelectedLanguage; the English branch formats with the thread's current
                // culture.
                Date = GlobalSettings.Language == Models.AppLanguage.English ? SelectedDate.ToString("dd MMMM yyyy") : SelectedDate.ToString("dd MMMM yyyy", new CultureInfo("ar-AE"));
                if (NextPrayerModel != null)
                {
                    Time = NextPrayerModel.PrayerTime;
                    // Both sides carry today's date and whole minutes. Example: next prayer 15:30,
                    // clock 13:05:40 read as 13:05, so the remaining time is 2:25 and shows as
                    // "02:25" until the first tick replaces it with seconds.
                    var remaining = DateTime.ParseExact(NextPrayerModel.PrayerTime, calendarFormat, provider) - DateTime.Parse(DateTime.Now.ToString(calendarFormat, provider), provider);
                    RemainingTime = string.Format("{0}:{1}", remaining.Hours.ToString("D2"), remaining.Minutes.ToString("D2"));

                    NextPrayerType = NextPrayerModel.PrayerType;
                    // The countdown in UpdateRemainingTime measures against this value, so it
                    // decides when the list is rebuilt.
                    RemainingDateTime = NextPrayerModel.PrayerDateTime;
                }
                else
                {
                    // No prayer remains today, so the next day's rows decide the highlight and the
                    // countdown.
                    BindNextPrayerData();
                }
                // Without a calendar response, Name keeps whatever value it had before.
                if (calendarDetails != null)
                {
                    Name = String.Format("{0} {1} {2}", calendarDetails.Day,
                                         calendarDetails.MonthName, calendarDetails.Year);
                }
                // The loading indicator is dismissed on both the success path and the error path,
                // since a request may have shown it.
                DependencyService.Get<ICommonUtils>().DismissLoading();

            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }
        /// <summary>
        /// Same labelling as BindData, but for rows dated the day after SelectedDate, and each
        /// PrayerDateTime carries that next date. If the stored response has no rows for that day,
        /// the list is empty, Prayers is emptied, and Time, RemainingTime and RemainingDateTime
        /// keep their old values.
        /// </summary>
        public void BindNextPrayerData()
        {
            try
            {
                String calendarFormat = Settings.IS24Hour ? "HH:mm" : "h:mm tt";
                CultureInfo provider = (Settings.SelectedLanguage.Language == AppLanguage.Arabic) ? new CultureInfo("ar-AE") : new CultureInfo("en-US");
                // The next day is taken from SelectedDate, which BindData has just reset to the
                // current date before calling here.
                List<Prayer> PrayerList = DataManager<Prayer>.Instance.GetAll().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", CultureInfo.InvariantCulture) == (SelectedDate.Date.AddDays(1))).ToList();
                foreach (Prayer model in PrayerList)
                {
                    if (model.PrayerTypeId == (int)PrayerEnums.Fajr)
                    {
                        model.Image = "ic_fajr";
                        model.PrayerType = LocalizationResources.fajr;
                        model.AutomationPropertyName = "Fajr";
                    }
                    else if (model.PrayerTypeId == 2)
                    {
                        model.Image = "ic_sunrise";
                        model.AutomationPropertyName = "Sunrise";
                        model.PrayerType = LocalizationResources.sunrise;
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Dhuhr)
                    {
                        model.Image = "ic_duhr";
                        model.PrayerType = LocalizationResources.duhr;
                        model.AutomationPropertyName = "Duhr";
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Asr)
                    {
                        model.Image = "ic_asr";
                        model.AutomationPropertyName = "Asr";
                        model.PrayerType = LocalizationResources.asr;
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Maghrib)
                    {
                        model.Image = "ic_maghrib";
                        model.AutomationPropertyName = "Maghrib";
                        model.PrayerType = LocalizationResources.maghrib;
                    }
                    else if (model.PrayerTypeId == (int)PrayerEnums.Isha)
                    {
                        model.Image = "ic_isha";
                        model.AutomationPropertyName = "Isha";
                        model.PrayerType = LocalizationResources.isha;
                    }
                    else
                    {
                        // Unlike BindData, this fallback sets neither an automation name nor a
                        // label.
                        model.Image = "ic_otherPrayer";
                    }
                    model.PrayerTime = CommonUtils.ToConvert24to12(model.PrayerTime);
                    DateTime pDate = DateTime.ParseExact(model.PGDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                    DateTime pTime = DateTime.ParseExact(model.PrayerTime, calendarFormat, provider);
                    // Combining PGDate with the parsed time of day stamps the prayer with
                    // tomorrow's date; for example, 04:30 on the next day's row becomes that date
                    // at 04:30.
                    model.PrayerDateTime = pDate + pTime.TimeOfDay;
                }
                PrayerList = PrayerList.OrderBy(x => x.PrayerDateTime).ToList();
                Prayer NextPrayerModel = null;
                foreach (Prayer model in PrayerList)
                {
                    var TTime = model.PrayerDateTime;
                    model.CellColor = Application.Current.Resources["white"].ToString();
                    if (NextPrayerModel == null)
                    {
                        // Unlike the same-day check, TTime here carries tomorrow's date from
                        // PGDate, while the left side is today's clock time reparsed with the
                        // same culture, so every row with a parseable PrayerDateTime on the next day
                        // counts as later and the first one in the sorted list is chosen.
                        if (DateTime.Parse(DateTime.Now.ToString(calendarFormat, provider), provider) < TTime)
                        {
                            model.IsNextPrayer = true;
                            model.CellColor = AppColorResources.yellow;
                            NextPrayerModel = model;
                        }
                    }
                }
                if (NextPrayerModel != null)
                {
                    Time = NextPrayerModel.PrayerTime;
                    // Example: at 22:10, a Fajr at 04:30 the next day gives 6:20, shown as
                    // "06:20"; only the Hours and Minutes parts are printed.
                    var remaining = NextPrayerModel.PrayerDateTime - DateTime.Parse(DateTime.Now.ToString(calendarFormat, provider), provider);
                    RemainingTime = string.Format("{0}:{1}", remaining.Hours.ToString("D2"), remaining.Minutes.ToString("D2"));
                    NextPrayerType = NextPrayerModel.PrayerType;
                    RemainingDateTime = NextPrayerModel.PrayerDateTime;
                }
                // Prayers then shows the next day's rows, while Date below still formats
                // SelectedDate, the current day.
                Prayers = new ObservableCollection<Prayer>(PrayerList);
                Date = GlobalSettings.Language == Models.AppLanguage.English ? SelectedDate.ToString("dd MMMM yyyy") : SelectedDate.ToString("dd MMMM yyyy", new CultureInfo("ar-AE"));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region IHome
        /// <summary>
        /// Settings.LoginModel must be set before CallCalendarDetailApi runs, because that call
        /// reads its UserId; both run on the UI thread in this order.
        /// </summary>
        public void onLoginSuccess(LoginModel loginModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Settings.LoginModel = loginModel;
                    Settings.UserId = loginModel.UserId;
                    CallCalendarDetailApi();
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// The prayer-time and next-days callbacks have empty bodies, so those results change
        /// nothing here.
        /// </summary>
        public void onPrayerTimeSuccess(List<Prayer> prayerTime)
        {

        }

        public void onPrayerTimeFailure(string message)
        {

        }

        public void onPrayerNextDaysSuccess(List<Prayer> prayerNextDays)
        {

        }

        public void onPrayerNextDaysFailure(string message)
        {

        }

        /// <summary>
        /// The rows are stored before BindData runs, because BindData reads the prayer table rather
        /// than the response. The "DataRefresh" message is sent before the rebind, and local
        /// notifications are scheduled after it.
        /// </summary>
        public void calendarDetailApiSuccess(IslamicCalendarModel calendarDetails)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Settings.MoonHijriDate = calendarDetails.Day;
                    this.calendarDetails = calendarDetails;
                    // Deleting first makes the table hold only this response's rows, so days
                    // missing from it also disappear from the table.
                    DataManager<Prayer>.Instance.DeleteAll();
                    DataManager<Prayer>.Instance.InsertOrReplaceAll(calendarDetails.PrayerData);
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    try
                    {
                        // Stores the first moon entry, or null when the list is null or empty; a
                        // failure here is logged and does not stop the rebind.
                        Settings.MoonData = calendarDetails.MoonData?.FirstOrDefault();
                        MessagingCenter.Send<string>("1", "DataRefresh");
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                    BindData();

                    await CommonUtils.LocalNotification();
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }
        /// <summary>
        /// The failure message is shown as the alert text, except the value "11", which opens
        /// GifFilePage instead.
        /// </summary>
        public void onLoginFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    if (message.Equals("11"))
                    {
                        await NavigationServices.OpenPage(new GifFilePage());
                    }
                    else
                    {
                        await NavigationServices.DisplayAlert(message,
                                                              LocalizationResources.ok, CommonUtils.CommonAlertConfig());
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Dismisses the loading indicator and shows the server message; the stored prayer rows and
        /// bound values are left as they were.
        /// </summary>
        public void calendarDetailApiFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await NavigationServices.DisplayAlert(message, LocalizationResources.ok,
                                                          CommonUtils.CommonAlertConfig());
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }
        #endregion
        public string Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }

        public string RemainingTime
        {
            get { return _remainingTime; }
            set
            {
                _remainingTime = value;
                OnPropertyChanged("RemainingTime");
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string QuoteOfDay
        {
            get { return _quoteOfDay; }
            set
            {
                _quoteOfDay = value;
                OnPropertyChanged("QuoteOfDay");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        string _nextPrayerType;

        public string NextPrayerType
        {
            get { return _nextPrayerType; }
            set
            {
                _nextPrayerType = value;
                OnPropertyChanged("NextPrayerType");
            }
        }
        /// <summary>
        /// Setting this replaces the whole list binding; BindData and BindNextPrayerData always
        /// assign a new collection rather than editing the current one.
        /// </summary>
        public ObservableCollection<Prayer> Prayers
        {
            get { return _prayers; }
            set
            {
                _prayers = value;
                OnPropertyChanged("Prayers");
            }
        }
        bool _isVisibleRemainingTime;

        /// <summary>
        /// The notification string matches the property name exactly, as spelled, so bindings must
        /// use that spelling to refresh.
        /// </summary>
        public bool IsVisibleRemaingTime
        {
            get { return _isVisibleRemainingTime; }
            set
            {
                _isVisibleRemainingTime = value;
                OnPropertyChanged("IsVisibleRemaingTime");
            }
        }

        bool _isOpenFloatingItem;

        public bool IsOpenFloatingItem
        {
            get { return _isOpenFloatingItem; }
            set
            {
                _isOpenFloatingItem = value;
                OnPropertyChanged("IsOpenFloatingItem");
            }
        }

        string _mosqueName, _mosqueDistance;

        public string MosqueName
        {
            get { return _mosqueName; }
            set
            {
                _mosqueName = value;
                OnPropertyChanged("MosqueName");
            }
        }

        public string MosqueDistance
        {
            get { return _mosqueDistance; }
            set
            {
                _mosqueDistance = value;
                OnPropertyChanged("MosqueDistance");
            }
        }

        bool _isVisibleMosque;

        /// <summary>
        /// Set to true when at least one mosque arrives; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsVisibleMosque
        {
            get { return _isVisibleMosque; }
            set
            {
                _isVisibleMosque = value;
                OnPropertyChanged("IsVisibleMosque");
            }
        }

        DateTime _remainingDateTime;

        /// <summary>
        /// The instant the countdown runs toward. It stays at DateTime.MinValue until a next prayer
        /// is found.
        /// </summary>
        public DateTime RemainingDateTime
        {
            get { return _remainingDateTime; }
            set
            {
                _remainingDateTime = value;
                OnPropertyChanged("RemainingDateTime");
            }
        }

        #region func
        /// <summary>
        /// Each new source is also recorded in _cts before it is returned.
        /// </summary>
        private CancellationTokenSource CreateCancellationTokenSource()
        {
            var tokenSource = new CancellationTokenSource();
            _cts.Add(tokenSource);
            return tokenSource;
        }

        /// <summary>
        /// Runs taskAction, then waits interval, on a thread-pool loop until the source in the cts
        /// field is cancelled. Each call replaces that field, so a loop from an earlier call would
        /// then check the newer source. The new source is returned to the caller.
        /// </summary>
        public CancellationTokenSource QueuePeriodicTask(TimeSpan interval, Func<CancellationToken, Task> taskAction)
        {
            cts = CreateCancellationTokenSource();
            Task.Run(async () =>
            {
                while (!cts.IsCancellationRequested)
                {
                    await taskAction(cts.Token);
                    // The empty continuation absorbs the cancellation of the delay, so cancelling
                    // ends the wait without an exception and the while check then exits the loop.
                    await Task.Delay(interval, cts.Token).ContinueWith(task => { });
                }
            });
            return cts;
        }
        #endregion

        #region IIslamicCalendar
        /// <summary>
        /// Saves the detected location on the UI thread; the city label only refreshes on the next
        /// BindData or city pick callback.
        /// </summary>
        public void onLocationDetectionSuccess(Location locationModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Settings.Location = locationModel;
            });

        }

        /// <summary>
        /// Queues an empty action, so a detection failure leaves Settings.Location and the screen
        /// unchanged.
        /// </summary>
        public void onLocatoinDetectionFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
            });
        }
        #endregion ILocationDetection
        #region CountDown
        void UpdateRemainingTime()
        {
            // While RemainingDateTime holds its default or a past instant, the difference is
            // negative, so every tick calls BindData until a later prayer is found. Example:
            // target 15:30:00 at 13:05:40 gives 2:24:20, shown as "02:24:20".
            TimeSpan ts = RemainingDateTime - DateTime.Now;
            // Once the countdown reaches or passes zero, the list is rebuilt so the next prayer is
            // chosen again and the highlight moves. BindData runs on the UI thread here because
            // UpdateRemainingTime is queued through BeginInvokeOnMainThread.
            if (ts.TotalMinutes <= 0)
            {
                BindData();
            }
            else
            {
                RemainingTime = string.Format("{0}:{1}:{2}", ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
            }
        }
        #endregion
        /// <summary>
        /// Flattens the city list so that each city is followed by its sub-cities, which are marked
        /// isSubCity. It then refreshes the saved location from the entry whose id matches the
        /// saved city id. If any city has a null SubCities list, the loop throws and the catch logs
        /// it before anything is saved.
        /// </summary>
        public void onCityPickSuccess(List<CityPick> cityModel)
        {
            List<CityChoice> cityChoiceList;
            try
            {
                cityChoiceList = new List<CityChoice>();
                foreach (CityPick city in cityModel)
                {
                    cityChoiceList.Add(new CityChoice()
                    {
                        CityId = city.CityId,
                        CityName = city.CityName,
                        CountryId = city.CountryId,
                        EmirateId = city.EmirateId
                    });
                    foreach (SubCity subCity in city.SubCities)
                    {
                        cityChoiceList.Add(new CityChoice()
                        {
                            isSubCity = true,
                            CityId = subCity.CityId,
                            CityName = subCity.CityName,
                            CountryId = subCity.CountryId,
                            EmirateId = subCity.EmirateCode
                        });
                    }
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    // With no saved location or no matching id, the saved location and the City
                    // label stay as they were.
                    CityChoice defaultCity = cityChoiceList.FirstOrDefault(x => x.CityId == Settings.Location?.CityId);
                    if (defaultCity != null)
                    {
                        // The new Location holds only id, name and emirate code, so any other
                        // fields of the earlier saved location are not carried over; this
                        // refreshes the name in the current language.
                        Settings.Location = new Location()
                        {
                            CityId = defaultCity.CityId,
                            CityName = defaultCity.CityName,
                            EmirateCode = defaultCity.EmirateId
                        };
                        City = defaultCity.CityName;
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void onCityPickFailure(string message)
        {

        }
        #region IMosque
        /// <summary>
        /// A null list is treated as empty. The label shows the first mosque's name and distance,
        /// and with an empty list the previous label and visibility stay as they were.
        /// </summary>
        public void onNearByMosqueSuccess(List<Mosque> mosqueModel)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    arrayMosqueList = new List<Mosque>();
                    if (mosqueModel != null)
                    {
                        arrayMosqueList = mosqueModel;
                    }
                    if (arrayMosqueList != null && arrayMosqueList.Count > 0)
                    {
                        IsVisibleMosque = true;
                        MosqueName = arrayMosqueList[0].MosqueName;
                        MosqueDistance = arrayMosqueList[0].Distance;
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Queues an empty action, so a failed mosque request leaves the list and the label
        /// unchanged.
        /// </summary>
        public void onNearByMosqueFailure(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
