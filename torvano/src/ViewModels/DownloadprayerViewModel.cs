/*
 * Fetches a prayer-times PDF for a chosen date, in Hijri or Gregorian form, and opens it on the
 * device. A tap command closes the popup, checks connectivity, records the calendar type in
 * date_type and asks the PDF controller for a file name. The controller calls back
 * onPrayersPDFSuccess, which stores that name in a property and in Settings, then starts the
 * download. The download writes the bytes into the documents folder under a localized name and
 * hands the file to the platform viewer. date_type and month_type are state shared between the
 * request and the callbacks, so they must be set before CallAPI runs.
 */
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Torreria.ControllerImpl;
using Torreria.Utils;
using Torreria.Views;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class DownloadprayerViewModel : BaseViewModel, IPrayersPDF, IRamadanPDF
    {
        private DateTime _selectedDate;
        private string _hijriPdfUrl;
        private string _gregorianPdfUrl;

        public ICommand HijriCommand { private set; get; }
        public ICommand GregorianCommand { private set; get; }

        PrayersPDFControllerImpl mPrayersPDFController;
        RamadanPDFControllerImpl mRamadanPDFController;

        /// <summary>
        /// onPrayersPDFSuccess and OpenDownload read this field instead of receiving it as an
        /// argument, so it must hold the calendar of the request in flight. The value 1 picks the
        /// Hijri URL and name; any other value picks the Gregorian ones.
        /// </summary>
        public int date_type = 1;//Hijri PDF type 1, Gregorian PDF 2
        /// <summary>
        /// CallAPI treats 1 as monthly and any other value as yearly, but OpenDownload switches to
        /// year titles only on exactly 12.
        /// </summary>
        public int month_type = 1;//MOnthly PDF type 1, Yearly PDF 12
        /// <summary>
        /// Both controllers receive this instance as their callback target, so results come back
        /// through the IPrayersPDF and IRamadanPDF methods below.
        /// </summary>
        public DownloadprayerViewModel(DateTime selectedDate)
        {
            _selectedDate = selectedDate;
            HijriCommand = new Command(TapOnHijri);
            GregorianCommand = new Command(TapOnGregorian);
            mPrayersPDFController = new PrayersPDFControllerImpl(this);
            mRamadanPDFController = new RamadanPDFControllerImpl(this);
        }

        /// <summary>
        /// The popup is closed in both branches. The field is set to 2 before the API call, so the
        /// success callback files the returned name as the Gregorian URL. When offline, only an
        /// alert appears and no loading indicator has been started.
        /// </summary>
        async private void TapOnGregorian(object obj)
        {
            try
            {
                await NavigationServices.ClosePopupPage();

                if (CommonUtils.IsConnected)
                {
                    date_type = 2;
                    CallAPI(2, month_type);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// Works like TapOnGregorian with date_type 1, so the returned name is kept as the Hijri
        /// URL and the download uses the Hijri title.
        /// </summary>
        async private void TapOnHijri(object obj)
        {
            try
            {
                await NavigationServices.ClosePopupPage();
                if (CommonUtils.IsConnected)
                {
                    date_type = 1;
                    CallAPI(1, month_type);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResources.noInternet, LocalizationResources.ok);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// Starts the loading indicator, which stays up until a prayers callback or the download
        /// handler dismisses it. The Ramadan callbacks are empty, so they never dismiss it.
        /// </summary>
        public void CallAPI(int dateType, int monthtype)
        {
            try
            {
                DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                // Monthly (1) requests both the prayers PDF and the Ramadan PDF; any other value,
                // such as 12, requests only the yearly prayers PDF.
                if (monthtype == 1)
                {
                    //CallAPI monthly PDF Links
                    CallPrayersPDFApi(dateType);
                    CallRamadanPDFApi();
                }
                else
                {
                    //CallAPI Yearly PDF Links
                    CallPrayersYearlyPDFApi(dateType);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// Runs on the main thread from onPrayersPDFSuccess. It attaches the completion handler
        /// before starting the download, then builds the link from the prayers base URL plus the
        /// stored file name.
        /// </summary>
        async private void OpenDownload()
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("User-Agent: Other");
                webClient.DownloadDataCompleted += async (s, e) =>
                {
                    try
                    {
                        // Reading Result throws when the download failed or was cancelled. Control
                        // then drops to the catch below, which shows the no-data alert.
                        var bytes = e.Result; // get the downloaded data                    
                        string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

                        // Example: English, Gregorian, monthly gives "Prayer Times " +
                        // MonthNameGreg + ".pdf". With month_type 12 it uses YearNameGreg instead,
                        // and Arabic swaps only the prefix.
                        string dateTitle = Settings.MonthNameGreg;
                        if (month_type == 12)
                        {
                            dateTitle = Settings.YearNameGreg;
                        }

                        string fileName = "Prayer Times " + dateTitle + ".pdf";
                        if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
                        {
                            fileName = "تقويم الصلوات " + dateTitle + ".pdf";
                        }

                        // For Hijri the whole name is rebuilt from the Hijri month name, or the
                        // Hijri year when yearly, replacing the Gregorian name built above.
                        if (date_type == 1)
                        {
                            string dateTitlHijri = Settings.MonthNameCalendar;
                            if (month_type == 12)
                            {
                                dateTitlHijri = Settings.HijriYear;
                            }
                            fileName = "Prayer Times " + dateTitlHijri + ".pdf";
                            if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
                            {
                                fileName = "تقويم الصلوات " + dateTitlHijri + ".pdf";
                            }
                        }

                        string localFilename = Path.Combine(folderPath, fileName);

                        // An existing file with the same name is overwritten, so downloading the
                        // same month twice replaces the earlier copy.
                        File.WriteAllBytes(localFilename, bytes); // writes to local storage


                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        DependencyService.Get<ICommonUtils>().OpenDocument(localFilename);
                    }catch(Exception ex)
                    {
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        await FormsEssentials.NavigationServices.DisplayAlert("", LocalizationResources.nodataFound, LocalizationResources.ok, CommonUtils.CommonAlertConfig());
                        ex.LogException();
                    }
                   
                     
                };

                // A URL that is empty or the literal text "null" falls back to the value a
                // previous success saved in Settings. onPrayersPDFFailure clears that saved value.
                if (string.IsNullOrEmpty(GregorianPdfUrl) || GregorianPdfUrl == "null")
                {
                    GregorianPdfUrl = Settings.GregorianPdfUrl;
                }
                if (string.IsNullOrEmpty(HijriPdfUrl) || HijriPdfUrl == "null")
                {
                    HijriPdfUrl = Settings.HijriPdfUrl;
                }

                // Gregorian is the default link; date_type 1 switches it to the Hijri file name.
                Uri link = new Uri(ApiConst.TORRERIA_BASE_URL_PRAYERS + GregorianPdfUrl);
                    if (date_type == 1)
                    {
                        link = new Uri(ApiConst.TORRERIA_BASE_URL_PRAYERS + HijriPdfUrl);
                    }
                    
                    // The call returns at once and the handler above runs on completion, so the
                    // loading indicator is dismissed there, not here.
                    webClient.DownloadDataAsync(link);

            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// The date_type parameter shadows the field: the parameter is sent to the server, while
        /// the callback reads the field. The date goes month first, so March 5 becomes "03-05-"
        /// followed by the four-digit year.
        /// </summary>
        public void CallPrayersPDFApi(int date_type)
        {
            try
            {
                mPrayersPDFController.callPrayersPDFAPI(date_type, Settings.Location.CityId, CommonUtils.ToConvertDateToString(_selectedDate, "MM-dd-yyyy"), Settings.SelectedLanguage.Code, CommonUtils.DeviceId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Takes the same arguments as the monthly call but asks the controller for the yearly PDF.
        /// </summary>
        public void CallPrayersYearlyPDFApi(int date_type)
        {
            try
            {
                mPrayersPDFController.callPrayersYearlyPDFAPI(date_type, Settings.Location.CityId, CommonUtils.ToConvertDateToString(_selectedDate, "MM-dd-yyyy"), Settings.SelectedLanguage.Code, CommonUtils.DeviceId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// No calendar type is sent. The result reaches onRamadanPDFSuccess, which does nothing
        /// with it.
        /// </summary>
        public void CallRamadanPDFApi()
        {
            try
            {
                mRamadanPDFController.callRamadanPDFAPI(Settings.Location.CityId, CommonUtils.ToConvertDateToString(_selectedDate, "MM-dd-yyyy"), Settings.SelectedLanguage.Code, CommonUtils.DeviceId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Switches to the main thread before setting bound properties and starting the download.
        /// </summary>
        public void onPrayersPDFSuccess(string fileName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Files the name under the calendar chosen at tap time and persists it in
                    // Settings, so a later empty or "null" result can reuse it.
                    if (date_type == 1)
                    {
                        HijriPdfUrl = fileName;
                        Settings.HijriPdfUrl = HijriPdfUrl;
                    }
                    else
                    {
                        GregorianPdfUrl = fileName;
                        Settings.GregorianPdfUrl = GregorianPdfUrl;
                    }
                    OpenDownload();
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Clears both saved URLs, not only the one for the failed calendar, so the fallback in
        /// OpenDownload has nothing to reuse afterwards. No alert is shown.
        /// </summary>
        public void onPrayersPDFFailure(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    Settings.HijriPdfUrl = string.Empty;
                    Settings.GregorianPdfUrl= string.Empty;
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Empty, so the result and any failure of the Ramadan request started by a monthly CallAPI
        /// are ignored.
        /// </summary>
        public void onRamadanPDFSuccess(string fileName)
        {
        }

        public void onRamadanPDFFailure(string message)
        {

        }

        /// <summary>
        /// Raises change notifications so bound views see the new file name. OpenDownload also sets
        /// it when falling back to Settings.
        /// </summary>
        public string HijriPdfUrl
        {
            get
            {
                return _hijriPdfUrl;
            }
            set
            {
                _hijriPdfUrl = value;
                OnPropertyChanged("HijriPdfUrl");
            }
        }

        public string GregorianPdfUrl
        {
            get
            {
                return _gregorianPdfUrl;
            }
            set
            {
                _gregorianPdfUrl = value;
                OnPropertyChanged("GregorianPdfUrl");
            }
        }
    }
}
