/*
 * Drives a moon page that shows, for one selected day, the moon image, illumination percentage,
 * name, rise and set times, Hijri date, a seven-day strip and an animation frame. Choosing a date
 * runs FindDayFormateToString, which sets selectedIndex from the weekday and then either reads
 * cached MoonData through DataManager or asks the prayer graph controller. The controller's reply
 * arrives in onPrayerGraphSuccess or onPrayerGraphFailure. Both the cached path (OfflineMoonData)
 * and the success callback copy the entry at selectedIndex into bindable properties, run
 * ShowAnimationSun and rebuild the week strip. The arrayMoonDataList getter re-sorts its list
 * Sunday first, so list positions match selectedIndex and the strip's indices.
 */
using FormsEssentials;
using FormsEssentials.DependencyServices;
using torvano.AppResources;
using torvano.DependencyServices;
using torvano.Helpers;
using torvano.Models;
using torvano.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System.Windows.Input;
using Torreria.Controllers;
using Torreria.ControllerImpl;
using Torreria.Models.PrayerGraph;
using Torreria.Views;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    /// <summary>
    /// Implements IPrayerGraph so the controller created in LoadData can report API results back to
    /// this instance.
    /// </summary>
    public class MoonlightViewModel : BaseViewModel,IPrayerGraph
    {
        /// <summary>
        /// Created in LoadData with this instance as its callback target; FindDayFormateToString
        /// uses it only on the online path when the cache is not taken.
        /// </summary>
        public IPrayerGraphController mPrayerGraphController;
        /// <summary>
        /// Page that receives the frame index computed in ShowAnimationSun.
        /// </summary>
        MoonlightPage _moonlightPage;
        /// <summary>
        /// Set to the value ToDateFromWeekAndDayBase returns on each online load, and
        /// MoonWeekCommand resolves a tapped strip index against it; it starts at construction time
        /// and the offline path does not update it.
        /// </summary>
        public DateTime StatDate = DateTime.Now;
        string _moonRise = string.Empty;
        string _moonSet = string.Empty;
        /// <summary>
        /// Weekday of the selected date, Sunday 0 to Saturday 6; it indexes the sorted
        /// arrayMoonDataList and marks the selected strip entry.
        /// </summary>
        public int selectedIndex;
        public MoonlightViewModel(MoonlightPage moonlightPage)
        {
            _moonlightPage = moonlightPage;
            // Starts on the moon tab; the setter also raises the four tab colour properties.
            IsMoonSelected = true;
            // Each press moves the selected date back by one day and reloads it through
            // FindDayFormateToString.
            PrevMonthCommand = new Command(() =>
            {
                try
                {
                    FindDayFormateToString(SelectDate.AddDays(-1));
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            });
            // Moves the selected date forward by one day in the same way.
            NextMonthCommand = new Command(() =>
            {
                try
                {
                    FindDayFormateToString(SelectDate.AddDays(1));
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            });
            MoonCommand = new Command(() =>
            {
                IsMoonSelected = true;
            });
            MoonPhaseCommand = new Command(() =>
            {
                IsMoonSelected = false;
            });

            MoonWeekCommand = new Command((obj) =>
            {
                try
                {
                    // The parameter must be a boxed int; any other type throws
                    // InvalidCastException before selectedIndex is touched, and the exception is
                    // logged.
                    var item = (int)obj;
                    selectedIndex = item;
                    // StatDate holds the base from the last online load, so the tapped index is
                    // resolved against that week; FindDayFormateToString then recomputes
                    // selectedIndex from the resulting date.
                    var start = CommonUtils.ToDateFromWeekAndDayBase(StatDate, selectedIndex);
                    FindDayFormateToString(start);
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            });

            MoonArCommand = new Command(async () =>
            {
                // Only the Landscape and LandscapeRight values block the AR view; every other
                // orientation value opens it through the platform IARService.
                if (CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.Landscape
                      || CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.LandscapeRight)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.qiblaLandscapeError, LocalizationResources.ok);
                }
                else
                {
                    DependencyService.Get<IARService>().OpenMoonAr();
                }
            });

            BackCommand = new Command(async () =>
            {
                await FormsEssentials.NavigationServices.ClosePage(true);
            });

            // Images is filled before LoadData starts the first load.
            SetImages();
            LoadData();
        }
        public void LoadData()
        {
            try
            {
                // Passing this registers the view model as the IPrayerGraph callback for the API
                // results.
                mPrayerGraphController = new PrayerGraphControllerImpl(this);
                // The backing list must be non-null before any read, because the getter sorts it
                // on every access.
                arrayMoonDataList = new List<MoonData>();

                SelectDate = DateTime.Now;
                FindDayFormateToString(SelectDate);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
        /// <summary>
        /// Callers cannot await this async void method. The cached path finishes here, but the
        /// online path only starts a request whose result arrives later through the callbacks.
        /// Every exception inside is logged rather than passed to the caller.
        /// </summary>
        public async void FindDayFormateToString(DateTime date)
        {
            try
            {
                SelectDate = date;
                // Matches abbreviated English day names, so the day is named in the invariant
                // culture whatever the device's. Sunday maps to 0, Monday to 1 and so on.
                string timeString = SelectDate.ToString("ddd", CultureInfo.InvariantCulture);
                if (timeString.Equals("Mon"))
                {
                    selectedIndex = 1;
                }
                else if (timeString.Equals("Tue"))
                {
                    selectedIndex = 2;
                }
                else if (timeString.Equals("Wed"))
                {
                    selectedIndex = 3;
                }
                else if (timeString.Equals("Thu"))
                {
                    selectedIndex = 4;
                }
                else if (timeString.Equals("Fri"))
                {
                    selectedIndex = 5;
                }
                else if (timeString.Equals("Sat"))
                {
                    selectedIndex = 6;
                }
                else if (timeString.Equals("Sun"))
                {
                    selectedIndex = 0;
                }


                // Online: shows a loading indicator that OfflineMoonData or one of the API
                // callbacks later dismisses.
                if (CommonUtils.IsConnected)
                {
                    DependencyService.Get<ICommonUtils>().ShowLoading("", "");

                    var start = CommonUtils.ToDateFromWeekAndDayBase(date);
                    StatDate = start;
                    // The start date, formatted as MM-dd-yyyy, is the date sent to the API.
                    string t = CommonUtils.ToConvertDateToString(start, "MM-dd-yyyy");

                    string dateTocheck = CommonUtils.ToConvertDateToString(date, "dd MMMM yyyy");
                    string monthTocheck = CommonUtils.ToConvertDateToString(date, "MM");
                    // With the dd MMMM yyyy pattern the first two characters are the day digits,
                    // e.g. 07 for the seventh; those digits and the two-digit month are what
                    // DateIsBigger receives.
                    string month = dateTocheck.Substring(0, 2);
                    // The cache is used only when MoonSync is set, MoonChanged is clear and
                    // DateIsBigger returns false; any other combination calls the API.
                    if (Settings.MoonSync && !DateIsBigger(month, monthTocheck) && !Settings.MoonChanged)
                    {
                        arrayMoonDataList = DataManager<MoonData>.Instance.GetAll();
                        OfflineMoonData();
                    }
                    else
                    {
                        // Call API For Get Moon Data
                        mPrayerGraphController.callPrayerGraphAPI(t, Settings.SelectedLanguage.Code, Settings.Location.CityId.ToString(), Settings.UserId);
                    }
                }
                else
                {
                    // Offline: both branches read the cache and show it, and when DateIsBigger
                    // returns true a no-internet alert comes first; OfflineMoonData dismisses the
                    // loading indicator even though none was shown on this path.
                    string dateTocheck = CommonUtils.ToConvertDateToString(date, "dd MMMM yyyy");
                    string monthTocheck = CommonUtils.ToConvertDateToString(date, "MM");
                    string month = dateTocheck.Substring(0, 2);
                    if (DateIsBigger(month, monthTocheck))
                    {
                        await NavigationServices.DisplayAlert(LocalizationResources.error, LocalizationResources.noInternet, LocalizationResources.ok,CommonUtils.CommonAlertConfig());
                        arrayMoonDataList = DataManager<MoonData>.Instance.GetAll();
                        OfflineMoonData();
                    }
                    else
                    {
                        arrayMoonDataList = DataManager<MoonData>.Instance.GetAll();
                        OfflineMoonData();
                    }
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
        /// <summary>
        /// Reads the stored MoonData and takes the first entry and the entry at index 6 as a day
        /// range, both parsed as MM/dd/yyyy. With a null or empty store both bounds stay at the
        /// current time. A store holding one to six entries makes index 6 throw; the exception is
        /// logged and the method yields false. Non-numeric input to Convert.ToInt32 has the same
        /// result.
        /// </summary>
        public bool DateIsBigger(string dateTocheck, string monthTocheck)
        {
            try
            {
                var compareeArrayMoonDataList = DataManager<MoonData>.Instance.GetAll();

                DateTime firstDate = DateTime.Now;
                DateTime lastDate = DateTime.Now;

                if (compareeArrayMoonDataList != null && compareeArrayMoonDataList.Count > 0)
                {
                    firstDate = CommonUtils.ToGetDateFormat(compareeArrayMoonDataList[0].MoonGDate, "MM/dd/yyyy");
                    lastDate = CommonUtils.ToGetDateFormat(compareeArrayMoonDataList[6].MoonGDate, "MM/dd/yyyy");
                }


                string month = CommonUtils.ToConvertDateToString(firstDate, "MM");
                string firstDay = CommonUtils.ToConvertDateToString(firstDate, "dd");
                string lastDay = CommonUtils.ToConvertDateToString(lastDate, "dd");
                if (Convert.ToInt32(dateTocheck) >= Convert.ToInt32(firstDay) && Convert.ToInt32(dateTocheck) <= Convert.ToInt32(lastDay))
                {
                    var currentmonth = Convert.ToInt32(monthTocheck);
                    var month2 = Convert.ToInt32(month);
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
            return false;
        }
        /// <summary>
        /// Shows the cached entry at selectedIndex. The guard needs more entries than selectedIndex
        /// and at least two; otherwise the displayed values stay as they were. ReloadWeekList and
        /// DismissLoading sit outside the try, so they run even when copying an entry throws.
        /// </summary>
        public void OfflineMoonData()
        {
            try
            {
                if (arrayMoonDataList.Count > selectedIndex && arrayMoonDataList.Count > 1)
                {
                    MoonImage = "Moon/" + arrayMoonDataList[selectedIndex].MoonImage;
                    Percentage = arrayMoonDataList[selectedIndex].MoonPercentage + "%";
                    Description = LocalizationResources.moon;
                    var sunDate = CommonUtils.ToGetDateFormat(arrayMoonDataList[selectedIndex].MoonGDate, "MM/dd/yyyy");
                    Name = arrayMoonDataList[selectedIndex].MoonName;
                    UpdateHijriDate(arrayMoonDataList[selectedIndex].HijriDate);

                    // MoonRise and MoonSet must be set before ShowAnimationSun, which reads them
                    // through these properties.
                    MoonRise = arrayMoonDataList[selectedIndex].MoonRise;
                    MoonSet = arrayMoonDataList[selectedIndex].MoonSet;

                    ShowAnimationSun();
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
            ReloadWeekList();
            DependencyService.Get<ICommonUtils>().DismissLoading();
        }
        /// <summary>
        /// Expects at least three slash-separated parts, day, month and year, with the month as two
        /// digits from 01 to 12. For example, parts 05 and 09 and a year become '05 Ramadan'
        /// followed by the year outside Arabic. A month outside that set is kept as given. Fewer
        /// than three parts throw, which is logged and leaves the raw input in HijriDateString,
        /// because it is assigned first. A null input likewise ends in a logged exception.
        /// </summary>
        public void UpdateHijriDate(string hijriDate)
        {
            try
            {
                HijriDateString = hijriDate;
                string[] arrays = HijriDateString.Split('/');
                var day = arrays[0];
                var month = arrays[1];
                var year = arrays[2];
                // Arabic uses Arabic month names; every other language uses the transliterated
                // names in the else branch.
                if (GlobalSettings.Language == Models.AppLanguage.Arabic)
                {
                    if (month == "01")
                    {
                        month = "محرم";
                    }
                    else if (month == "02")
                    {
                        month = "صفر";
                    }
                    else if (month == "03")
                    {
                        month = "ربيع الأول";
                    }
                    else if (month == "04")
                    {
                        month = "ربيع الآخر";
                    }
                    else if (month == "05")
                    {
                        month = "جمادى الأولى";
                    }
                    else if (month == "06")
                    {
                        month = "جمادى الآخرة";
                    }
                    else if (month == "07")
                    {
                        month = "رجب";
                    }
                    else if (month == "08")
                    {
                        month = "شعبان";
                    }
                    else if (month == "09")
                    {
                        month = "رمضان";
                    }
                    else if (month == "10")
                    {
                        month = "شوال";
                    }
                    else if (month == "11")
                    {
                        month = "ذو القعدة";
                    }
                    else if (month == "12")
                    {
                        month = "ذو الحجة";
                    }
                }
                else
                {
                    if (month == "01")
                    {
                        month = "Muharram";
                    }
                    else if (month == "02")
                    {
                        month = "Safar";
                    }
                    else if (month == "03")
                    {
                        month = "Rabi I";
                    }
                    else if (month == "04")
                    {
                        month = "Rabi II";
                    }
                    else if (month == "05")
                    {
                        month = "Jumada I";
                    }
                    else if (month == "06")
                    {
                        month = "Jumada II";
                    }
                    else if (month == "07")
                    {
                        month = "Rajab";
                    }
                    else if (month == "08")
                    {
                        month = "Shaban";
                    }
                    else if (month == "09")
                    {
                        month = "Ramadan";
                    }
                    else if (month == "10")
                    {
                        month = "Shawwal";
                    }
                    else if (month == "11")
                    {
                        month = "Dhulkaada";
                    }
                    else if (month == "12")
                    {
                        month = "Dhulhajja";
                    }
                }
                HijriDateString = day + " " + month + " " + year;
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        /// <summary>
        /// Builds 48 frame sources, sun_animation_00 to sun_animation_47, the same count
        /// ShowAnimationSun scales progress by.
        /// </summary>
        private void SetImages()
        {
            Images = new List<ImageSource>();
            for (int i = 0; i < 48; i++)
            {
                string num = i.ToString("00");
                Images.Add(ImageSource.FromFile($"SunRise/sun_animation_{num}.png"));
            }
        }
        /// <summary>
        /// Maps the current time onto a window that runs from 9000 seconds before moon rise to 9000
        /// seconds after moon set, and passes the resulting frame index to the page. Times are
        /// handled as HH:mm strings and compared in minutes through getDiffrentbetweenTwoDate, so
        /// the rise and set values must parse in that format.
        /// </summary>
        public void ShowAnimationSun()
        {
            try
            {
                if (arrayMoonDataList.Count != 0 && arrayMoonDataList != null)
                {
                    // Carry minutes added back when a window end is clamped to 00:00 or 23:59
                    // below; both stay 0 when no clamping applies.
                    double hour = 0;
                    double hourforward = 0;

                    var moonRise = MoonRise;
                    CommonUtils.ToGetDateFormat(moonRise, "HH:mm");
                    var moonSet = MoonSet;
                    CommonUtils.ToGetDateFormat(moonSet, "HH:mm");

                    DateTime moonRisetime = CommonUtils.ToGetDateFormat(moonRise, "HH:mm");
                    // 9000 seconds is 2.5 hours, so a rise of 08:00 gives a window start of 05:30.
                    DateTime hoursBack = moonRisetime.AddSeconds(-9000);
                    string dateBack = CommonUtils.ToConvertDateToString(hoursBack, "dd");
                    string calaulatefajarhourBack = CommonUtils.ToConvertDateToString(hoursBack, "HH:mm");

                    // When the shifted start's day of month reads 31, hour takes the minutes from
                    // that start to 23:59 and the start itself becomes 00:00.
                    if (dateBack == "31")
                    {
                        var t1 = "23:59";
                        var t2 = "00:00";
                        CommonUtils.ToGetDateFormat(t1, "HH:mm");
                        hour = getDiffrentbetweenTwoDate(t1, calaulatefajarhourBack);
                        calaulatefajarhourBack = CommonUtils.ToConvertDateToString(CommonUtils.ToGetDateFormat(t2, "HH:mm"), "HH:mm");
                    }

                    DateTime moonStarttime = CommonUtils.ToGetDateFormat(moonSet, "HH:mm");
                    DateTime hoursForward = moonStarttime.AddSeconds(9000);
                    string dateForward = CommonUtils.ToConvertDateToString(hoursForward, "dd");
                    string calaulatefajarhourForward = CommonUtils.ToConvertDateToString(hoursForward, "HH:mm");
                    // When the shifted end's day reads 02, hourforward takes the end's minutes
                    // after midnight and the end becomes 23:59.
                    if (dateForward == "02")
                    {
                        var t1 = "23:59";
                        var t2 = "00:00";
                        CommonUtils.ToGetDateFormat(t1, "HH:mm");
                        hourforward = getDiffrentbetweenTwoDate(calaulatefajarhourForward, t2);
                        calaulatefajarhourForward = CommonUtils.ToConvertDateToString(CommonUtils.ToGetDateFormat(t1, "HH:mm"), "HH:mm");
                    }
                    // Window length in minutes is end minus start plus both carries. With start
                    // 05:30, end 20:30 and no clamping it is 900; at 13:00 the offset below is
                    // 450, and 450 / 900 * 48 gives frame 24.
                    double secondbetweenTime = getDiffrentbetweenTwoDate(calaulatefajarhourForward, calaulatefajarhourBack) + hour + hourforward;

                    // Round-trips the current time through HH:mm, giving the current clock time to
                    // the minute.
                    var currentTime = CommonUtils.ToConvertDateToString(CommonUtils.ToGetDateFormat(CommonUtils.ToConvertDateToString(DateTime.Now, "HH:mm"), "HH:mm"), "HH:mm");
                    double currenttime = getDiffrentbetweenTwoDate(currentTime, calaulatefajarhourBack) + hour + hourforward;
                    // A negative length means the end clock time is earlier than the start, so the
                    // window crosses midnight. The length becomes the minutes from start to 23:59
                    // plus the minutes from 00:00 to the end; start 20:00 and end 06:30 give 239 +
                    // 390 = 629. The offset counts from 00:00 plus those 239 minutes, so at 02:00
                    // it is 359, giving frame 27.
                    if (secondbetweenTime < 0)
                    {
                        double diff = getDiffrentbetweenTwoDate("23:59", calaulatefajarhourBack);
                        currenttime = getDiffrentbetweenTwoDate(currentTime, "00:00") + hour + hourforward + diff;
                        double diff2 = getDiffrentbetweenTwoDate(currentTime, calaulatefajarhourBack);
                        secondbetweenTime = getDiffrentbetweenTwoDate(calaulatefajarhourForward, "00:00") + hour + hourforward + diff;
                        // Before midnight the offset is measured directly from the start; at 23:00
                        // that is 180, and 180 / 629 * 48 rounds to frame 14.
                        if (diff2 < secondbetweenTime && diff2 > 0)
                        {
                            currenttime = getDiffrentbetweenTwoDate(currentTime, calaulatefajarhourBack);
                        }
                        // Within 50 minutes before the start, the offset becomes the positive
                        // distance to it.
                        if (diff2 > -50 && diff2 < 0)
                        {
                            currenttime = getDiffrentbetweenTwoDate(calaulatefajarhourBack, currentTime);
                        }

                    }

                    // Maps progress to a frame index; for example 150 of 600 minutes gives 12.
                    // Values outside 0 to 47 are passed on as they are; PerformMoonAnimation
                    // keeps the frame within that range.
                    var currentTimeInt = Convert.ToInt16(currenttime / secondbetweenTime * 48);
                    // The page gets a frame only if Convert.ToInt16 succeeded. A zero window
                    // length makes the division infinite or NaN, the conversion throws
                    // OverflowException, and the catch below logs it without updating the page.
                    _moonlightPage.PerformMoonAnimation(currentTimeInt);

                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
        /// <summary>
        /// Returns the first time minus the second in minutes, reading each string as up to three
        /// colon-separated numbers: hours, minutes and seconds, with further parts ignored. For
        /// example, '13:00' and '05:30' give (46800 - 19800) / 60 = 450, swapping them gives -450,
        /// and seconds make the result fractional. A non-numeric part throws FormatException to the
        /// caller.
        /// </summary>
        public double getDiffrentbetweenTwoDate(string firstTime, string secondTime)
        {
            double starthour = 0;
            double startminut = 0;
            double startseconds = 0;

            int count = 0;
            var firsttimearray = firstTime.Split(':');
            foreach (var item in firsttimearray)
            {
                if (count == 0)
                {
                    starthour = Convert.ToDouble(item);
                    starthour = starthour * 3600;
                }
                else if (count == 1)
                {
                    startminut = Convert.ToDouble(item);
                    startminut = startminut * 60;
                }
                else if (count == 2)
                {
                    startseconds = Convert.ToDouble(item);

                }
                count++;
            }
            double total1 = starthour + startminut + startseconds;
            double endhour = 0;
            double endminut = 0;
            double endtseconds = 0;
            int count2 = 0;
            var secondstimearray = secondTime.Split(':');
            foreach (var item in secondstimearray)
            {
                if (count2 == 0)
                {
                    endhour = Convert.ToDouble(item);
                    endhour = endhour * 3600;
                }
                else if (count2 == 1)
                {
                    endminut = Convert.ToDouble(item);
                    endminut = endminut * 60;
                }
                else if (count2 == 2)
                {
                    endtseconds = Convert.ToDouble(item);

                }
                count2++;
            }
            double total2 = endhour + endminut + endtseconds;
            return (total1 - total2) / 60;
        }

        /// <summary>
        /// OfflineMoonData and onPrayerGraphSuccess do not wait for this async void method. On
        /// Android, WeekList is replaced only after a 500 ms delay, after OfflineMoonData has
        /// already dismissed the loading indicator.
        /// </summary>
        private async void ReloadWeekList()
        {
            try
            {
                var weekList = new List<WeekModel>
            {
                new WeekModel { Name = LocalizationResources.sun,MoonValue=0 },
                new WeekModel { Name = LocalizationResources.mon,MoonValue=1},
                new WeekModel { Name = LocalizationResources.tue,MoonValue=2},
                new WeekModel { Name = LocalizationResources.wed,MoonValue=3},
                new WeekModel { Name = LocalizationResources.thu,MoonValue=4},
                new WeekModel { Name = LocalizationResources.fri,MoonValue=5},
                new WeekModel { Name = LocalizationResources.sat,MoonValue=6},
            };

                // Position i pairs with arrayMoonDataList[i] because the getter sorts Sunday
                // first, matching the MoonValue order above; with fewer than seven entries the
                // remaining days get no image assigned here.
                for (int i = 0; i < weekList.Count; i++)
                {
                    if (i == selectedIndex)
                    {
                        weekList[i].IsSelected = true;
                    }
                    else
                    {
                        weekList[i].IsSelected = false;
                    }

                    if (i < arrayMoonDataList.Count)
                    {
                        weekList[i].Image = "Moon/" + arrayMoonDataList[i].MoonImage;
                    }
                }
                if(Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(500);
                }

                // Assigning a new collection raises WeekList, so the strip rebinds as a whole.
                WeekList = new ObservableCollection<WeekModel>(weekList);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
        #region API Callback
        /// <summary>
        /// The work runs on the main thread, where the bound properties and the loading indicator
        /// are updated; a null MoonData keeps the previous list.
        /// </summary>
        public void onPrayerGraphSuccess(PrayerGraphModel prayerGraph)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    if (prayerGraph.MoonData != null)
                    {
                        arrayMoonDataList = prayerGraph.MoonData;

                    }

                    if (arrayMoonDataList.Count > selectedIndex && arrayMoonDataList.Count > 1)
                    {
                        var dateString = CommonUtils.ToConvertDateToString(DateTime.Now, "MM/dd/yyyy");
                        // The stored cache is replaced, by DeleteAll then InsertAll of the sorted
                        // list, only when the selected entry's MoonGDate equals today's date as
                        // MM/dd/yyyy.
                        if (arrayMoonDataList[Convert.ToInt32(selectedIndex)].MoonGDate == dateString)
                        {
                            MoonRise = arrayMoonDataList[selectedIndex].MoonRise;
                            MoonSet = arrayMoonDataList[selectedIndex].MoonSet;
                            DataManager<MoonData>.Instance.DeleteAll();
                            DataManager<MoonData>.Instance.InsertAll(arrayMoonDataList);
                        }
                        // Same field copy as OfflineMoonData, with MoonRise and MoonSet set before
                        // ShowAnimationSun reads them.
                        MoonRise = arrayMoonDataList[selectedIndex].MoonRise;
                        MoonSet = arrayMoonDataList[selectedIndex].MoonSet;
                        ShowAnimationSun();
                        MoonImage = "Moon/" + arrayMoonDataList[selectedIndex].MoonImage;
                        Percentage = arrayMoonDataList[selectedIndex].MoonPercentage + "%";
                        Description = LocalizationResources.moon;
                        var sunDate = CommonUtils.ToGetDateFormat(arrayMoonDataList[selectedIndex].MoonGDate, "MM/dd/yyyy");
                        Name = arrayMoonDataList[selectedIndex].MoonName;

                        UpdateHijriDate(arrayMoonDataList[selectedIndex].HijriDate);
                    }
                    // These flags let the next FindDayFormateToString call take the cached path.
                    Settings.MoonChanged = false;
                    Settings.MoonSync = true;
                    ReloadWeekList();
                });
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        /// <summary>
        /// Dismisses the loading indicator on the main thread and shows the message only when it is
        /// non-empty; the inner try covers failures inside the queued action itself.
        /// </summary>
        public void onPrayerGraphFailure(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();

                        if (!string.IsNullOrEmpty(message))
                        {
                            await Application.Current.MainPage.DisplayAlert("", message, LocalizationResources.ok);
                        }
                    }
                    catch (Exception e)
                    {
                        e.LogException();
                    }
                });
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
        
        #endregion

        #region Commands
        public ICommand PrevMonthCommand { private set; get; }
        public ICommand NextMonthCommand { private set; get; }
        public ICommand MoonCommand { private set; get; }
        public ICommand MoonPhaseCommand { private set; get; }
        public ICommand MoonWeekCommand { private set; get; }
        public ICommand MoonArCommand { private set; get; }
        public ICommand BackCommand { private set; get; }
        #endregion

        #region Properties

        private DateTime _date;
        /// <summary>
        /// Also raises DateString, which is derived from this value.
        /// </summary>
        public DateTime SelectDate
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("SelectDate");
                OnPropertyChanged("DateString");
            }
        }

        /// <summary>
        /// Any language other than English is formatted with the ar-AE culture; English uses the
        /// current culture.
        /// </summary>
        public string DateString
        {
            get
            {
                if (GlobalSettings.Language != Models.AppLanguage.English)
                {
                    return SelectDate.ToString("dd MMM yyyy", new CultureInfo("ar-AE"));
                }
                else
                {
                    return SelectDate.ToString("dd MMM yyyy");
                }
            }
        }
        string _hijriDateString;
        public string HijriDateString
        {
            get
            {
                return _hijriDateString;
            }
            set
            {
                _hijriDateString = value;
                OnPropertyChanged("HijriDateString");
            }
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public string MoonRise
        {
            get { return _moonRise; }
            set
            {
                _moonRise = value;
                OnPropertyChanged("MoonRise");
            }
        }

        public string MoonSet
        {
            get { return _moonSet; }
            set
            {
                _moonSet = value;
                OnPropertyChanged("MoonSet");
            }
        }

        string _percentage;
        public string Percentage
        {
            get { return _percentage; }
            set
            {
                _percentage = value;
                OnPropertyChanged("Percentage");
            }
        }

        List<ImageSource> _images;
        public List<ImageSource> Images
        {
            get { return _images; }
            set
            {
                _images = value;
                OnPropertyChanged("Images");
            }
        }

        string _moonImage;
        public string MoonImage
        {
            get { return _moonImage; }
            set
            {
                _moonImage = value;
                OnPropertyChanged("MoonImage");
            }
        }

        List<MoonData> _arrayMoonDataList;
        /// <summary>
        /// Every read re-sorts the backing list from Sunday through Saturday and stores the result
        /// back, so index 0 is Sunday and index 6 Saturday whatever order the API or store
        /// returned. Entries with any other WeekDay go last, in their original order. A read throws
        /// when the backing list or a WeekDay is null. The setter does not sort; sorting happens on
        /// the next read.
        /// </summary>
        public List<MoonData> arrayMoonDataList {
            get {
                _arrayMoonDataList = _arrayMoonDataList.OrderByDescending(x => x.WeekDay.ToLower().Equals("sun")).ThenByDescending(x => x.WeekDay.ToLower().Equals("mon")).ThenByDescending(x => x.WeekDay.ToLower().Equals("tue")).ThenByDescending(x => x.WeekDay.ToLower().Equals("wed")).ThenByDescending(x => x.WeekDay.ToLower().Equals("thu")).ThenByDescending(x => x.WeekDay.ToLower().Equals("fri")).ThenByDescending(x => x.WeekDay.ToLower().Equals("sat")).ToList();
                return _arrayMoonDataList;
            }
            set {
                _arrayMoonDataList = value;
                OnPropertyChanged("arrayMoonDataList");
            }
        }
        ObservableCollection<WeekModel> _weekList;
        public ObservableCollection<WeekModel> WeekList
        {
            get { return _weekList; }
            set
            {
                _weekList = value;
                OnPropertyChanged("WeekList");
            }
        }

        bool _isMoonSelected;
        /// <summary>
        /// Switches between the moon and phase tabs; the setter raises the four colour properties
        /// that depend on it.
        /// </summary>
        public bool IsMoonSelected
        {
            get { return _isMoonSelected; }
            set
            {
                _isMoonSelected = value;
                OnPropertyChanged("IsMoonSelected");
                OnPropertyChanged("MoonTextColor");
                OnPropertyChanged("MoonBgColor");
                OnPropertyChanged("MoonPhaseTextColor");
                OnPropertyChanged("MoonPhaseBgColor");
            }
        }

        /// <summary>
        /// The selected tab gets white text on the blue background and the other tab gets blue text
        /// on a transparent one; the phase colours below mirror these.
        /// </summary>
        public Color MoonTextColor
        {
            get
            {
                if (!IsMoonSelected)
                {
                    return Color.FromHex("#467FC8");
                }
                return Color.White;
            }
        }
        public Color MoonBgColor
        {
            get
            {
                if (!IsMoonSelected)
                {
                    return Color.Transparent;
                }
                return Color.FromHex("#3B76C4");
            }
        }
        public Color MoonPhaseTextColor
        {
            get
            {
                if (IsMoonSelected)
                {
                    return Color.FromHex("#467FC8");
                }
                return Color.White;
            }
        }
        public Color MoonPhaseBgColor
        {
            get
            {
                if (IsMoonSelected)
                {
                    return Color.Transparent;
                }
                return Color.FromHex("#3B76C4");
            }
        }
        #endregion
    }
}
