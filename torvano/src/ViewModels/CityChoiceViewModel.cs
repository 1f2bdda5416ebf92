/*
 * Acts as the listener for four controllers, each built with this instance, so every server result
 * returns through one of the interface methods here, most of them queued onto the main thread.
 * CityChoiceLst holds the flattened list of cities and sub-cities, FilterCityChoiceLst is what the
 * search shows, and SelectedCityChoice is the first row marked IsSelected. Settings is the state
 * shared between the steps: location detection and item clicks write Settings.Location, the list
 * build reads it, and the settings update and login callbacks write further values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Torreria;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.City;
using Torreria.Models.Home;
using torvano.Helpers;
using torvano.Models;
using torvano.Pages;
using Torreria.Views;
using Xamarin.Forms;
using System.Linq;


namespace torvano.ViewModels
{
    /// <summary>
    /// City picker. It detects the current location and registers the device, loads the city list
    /// once the registration has answered, then saves the chosen city and replaces the main page
    /// once the server accepts it.
    /// </summary>
    public class CityChoiceViewModel : BaseViewModel, ICityPick, ISetting, ILocation, IHome
    {
        private CityPickController mcityController;

        private IsettingController mSettingController;

        private ILocationDetectionController mlocationcontroller;

        private IHomeController mHomeController;

        /// <summary>
        /// Full flattened list, rebuilt on every city list response.
        /// </summary>
        ObservableCollection<CityChoice> _cityChoiceLst;

        /// <summary>
        /// Either the same instance as _cityChoiceLst or a filtered copy of it, set by
        /// SearchChange.
        /// </summary>
        ObservableCollection<CityChoice> _filterCityChoiceLst;

        CityChoice _selectedCityChoice;

        string _searchText;

        private bool _isRefreshing;

        bool _isVisibleEmptyView;

        public CityChoiceViewModel()
        {
            // Each controller gets this instance as its listener; they must exist before LoadData,
            // which calls two of them.
            mcityController = new CityPickControllerImpl(this);
            mSettingController = new SettingControllerImps(this);
            mlocationcontroller = new LocationDetectionControllerImpl(this);
            mHomeController = new HomeControllerImpl(this);

            LoadData(true);
        }

        private void LoadData(bool IsShowLoader = true)
        {
            // Queued onto the main thread because it shows the loader and may show an alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (CommonUtils.IsConnected)
                    {
                        // The loader shown here is closed by DismissLoading in onCityPickSuccess
                        // or onCityPickFailure.
                        if (IsShowLoader)
                            DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                    
                        // The two calls are started one after another, and their callbacks can
                        // return in any order. Location detection writes Settings.Location, which
                        // onCityPickSuccess reads to choose the highlighted city; a detection that
                        // comes after the list marks its city itself. The city list carries no
                        // language, so it is asked for once the login has told the server the
                        // device's language.
                        mlocationcontroller.callLocationDetectionAPI("", "", Settings.SelectedLanguage.Code);

                        string fcmToken = Settings.FCMToken;
                        // A missing or empty token is replaced with a fixed string, so
                        // callLoginAPI always receives a non-empty token.
                        if (string.IsNullOrEmpty(fcmToken))
                        {
                            fcmToken = "1234567";
                        }

                        // Login success and login failure both go on to request the city list, so
                        // the list is asked for either way.
                        mHomeController.callLoginAPI(CommonUtils.DeviceId, fcmToken, Device.RuntimePlatform, "1", Settings.SelectedLanguage.Code);
                    }
                    else
                    {
                        // Clears any loader still open from an earlier call before the offline
                        // alert.
                        DependencyService.Get<ICommonUtils>().DismissLoading();
                        await Application.Current.MainPage.DisplayAlert("", AppResources.LocalizationResources.noInternet, AppResources.LocalizationResources.ok);
                    }
                }
                catch (System.Exception exception)
                {
                    exception.LogException();
                }
            });
        }
        #region ICityPick
        public void onCityPickFailure(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                try
                {
                    // Only the loader is closed; the lists and IsVisibleEmptyView keep their
                    // previous values.
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                }
                catch (System.Exception exception)
                {
                    exception.LogException();
                }
            });
        }

        public void onCityPickSuccess(List<CityPick> cityModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();

                    List<CityChoice> lstCityChoice = new List<CityChoice>();

                    // With no saved location the sub-city whose id is 1 is marked; with
                    // Settings.Location.CityId 7, the sub-city with id 7 is marked instead.
                    int currentCityId = 1;
                    if (Settings.Location != null)
                    {
                        currentCityId = Settings.Location.CityId;
                    }

                    foreach (var objCity in cityModel)
                    {
                        // Top-level rows never get IsSelected set, so only a sub-city can become
                        // the selection. A city A with sub-cities B and C gives rows A, B, C in
                        // that order.
                        lstCityChoice.Add(new CityChoice()
                        {
                            CityId = objCity.CityId,
                            CityName = objCity.CityName,
                            CountryId = objCity.CountryId,
                            EmirateId = objCity.EmirateId,
                        });

                        // A null SubCities throws here; the catch logs it and the list properties
                        // keep their previous values, since they are assigned only after the loop.
                        foreach (var objSubCity in objCity.SubCities)
                        {
                            bool isSelected = false;

                            if (currentCityId == objSubCity.CityId)
                            {
                                isSelected = true;
                            }
                            lstCityChoice.Add(new CityChoice()
                            {
                                isSubCity = true,
                                CityId = objSubCity.CityId,
                                CityName = objSubCity.CityName,
                                CountryId = objSubCity.CountryId,
                                EmirateId = objSubCity.EmirateCode,
                                IsSelected = isSelected
                            });
                        }
                    }

                    CityChoiceLst = new ObservableCollection<CityChoice>(lstCityChoice);

                    // Null when no sub-city id matched currentCityId.
                    SelectedCityChoice =  CityChoiceLst.FirstOrDefault(x => x.IsSelected == true);

                    // The filtered list starts as the same instance as the full list, so
                    // SearchChange with empty text simply points back to it.
                    FilterCityChoiceLst = CityChoiceLst;

                    // True when the list is null or has no rows.
                    IsVisibleEmptyView = (FilterCityChoiceLst != null && FilterCityChoiceLst.Count == 0) || FilterCityChoiceLst == null;
                }
                catch (System.Exception exception)
                {
                    exception.LogException();
                }
            });
        }
        #endregion


        #region Command Method

        /// <summary>
        /// Settings.Location is written before the server answers and stays written if the update
        /// fails. CountryId is not carried over into the saved location.
        /// </summary>
        public void ItemClicked(CityChoice cityChoice)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().ShowLoading("", "");

                    Settings.Location = new Torreria.Models.City.Location()
                    {
                        CityId = cityChoice.CityId,
                        CityName = cityChoice.CityName,
                        EmirateCode = cityChoice.EmirateId
                    };

                    // The chosen city id goes to the server as text; the remaining values come
                    // from Settings.
                    mSettingController.callUpdateSettingsAPI(CommonUtils.DeviceId, Device.RuntimePlatform, Settings.NotifyStatus, Settings.SelectedLanguage.Code, cityChoice.CityId.ToString(), (short)24);
                }
                catch (System.Exception exception)
                {
                    exception.LogException();
                }
            });
        }
      
        /// <summary>
        /// Each read builds a new Command. LoadData only queues its work, so IsRefreshing returns
        /// to false at once; the loader opened by LoadData covers the wait.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    LoadData();
                    IsRefreshing = false;
                });
            }
        }

        #endregion

        

        #region Setting
        /// <summary>
        /// Shows the server's message as is, and the picker stays open for another choice.
        /// </summary>
        public void onUpdateSettingsFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert("", message, AppResources.LocalizationResources.ok);
                }
                catch (Exception exception)
                {
                    exception.LogException();
                }
            });
        }

        public void onUpdateSettingsSuccess(Torreria.Models.Settings updateSettings)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    // LocationMode is set to "2" only after the server has accepted the city.
                    Settings.LocationMode = "2";
                    // The picker is left by replacing the main page rather than by popping it.
                    await NavigationServices.SetMainPage(new MainMasterPage(), "#ffffff");
                }
                catch (Exception exception)
                {
                    exception.LogException();
                }
            });
        }

        /// <summary>
        /// Called from the SearchText setter on every change and runs on the caller's thread. When
        /// the full list is null or empty nothing happens, so IsVisibleEmptyView is left as it was.
        /// </summary>
        public void SearchChange(string searchText)
        {
            try
            {
                if (CityChoiceLst != null && CityChoiceLst.Count > 0)
                {
                    if (!string.IsNullOrEmpty(searchText))
                    {
                        List<CityChoice> listFilterCityChoice = new List<CityChoice>();

                        // Case-insensitive substring match on both city and sub-city rows; rows
                        // with a null name never match. With the text "al", a row named "Al Ain"
                        // matches. ToLower uses the current culture.
                        listFilterCityChoice = CityChoiceLst.Where(x => x.CityName != null && x.CityName.ToLower().Contains(searchText.ToLower())).ToList();

                        FilterCityChoiceLst = new ObservableCollection<CityChoice>(listFilterCityChoice);
                    }
                    else
                    {
                        // Empty text restores the full list instance rather than a copy.
                        FilterCityChoiceLst = CityChoiceLst;
                    }
                    IsVisibleEmptyView = (FilterCityChoiceLst != null && FilterCityChoiceLst.Count == 0) || FilterCityChoiceLst == null;
                }
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        #endregion

        public void onLocationDetectionSuccess(Torreria.Models.City.Location locationModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Settings.Location is overwritten on every detection, including after a city was
                // already chosen by the user on this page.
                Torreria.Models.City.Location _serverLocation = locationModel;
                Settings.Location = _serverLocation;
                // When the city list came first, the detected city is marked now.
                if (CityChoiceLst != null)
                {
                    foreach (var city in CityChoiceLst)
                        city.IsSelected = city.isSubCity && city.CityId == _serverLocation.CityId;
                    SelectedCityChoice = CityChoiceLst.FirstOrDefault(x => x.IsSelected);
                }
            });
        }

        public void onLocatoinDetectionFailure(string message)
        {
            // Nothing is done on failure; Settings.Location keeps its earlier value, so the list
            // build falls back to it or to id 1.
            Device.BeginInvokeOnMainThread(async () =>
            {
         
            });
        }

        #region Logic methods

        /// <summary>
        /// Asks for the city list, which the server now names in the device's language, and saves
        /// the login result, user id and moon sync value. A null loginModel throws, and the catch
        /// logs it.
        /// </summary>
        public void onLoginSuccess(LoginModel loginModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The city list is requested before the login values are saved; if one of the
                    // saves throws, the request has already gone out.
                    mcityController.callCityPickAPI(CommonUtils.DeviceId, 1);
                    Settings.LoginModel = loginModel;
                    Settings.UserId = loginModel.UserId;
                    Settings.MoonSync = loginModel.Moon;
                }
                catch (Exception exception)
                {
                    exception.LogException();
                }
            });
        }
        #endregion

        public void onLoginFailure(string message)
        {
            // The list still comes, in the server's own language.
            mcityController.callCityPickAPI(CommonUtils.DeviceId, 1);
        }

        /// <summary>
        /// The prayer callbacks of IHome are left empty; this page uses the home controller only
        /// for login.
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

        public ObservableCollection<CityChoice> CityChoiceLst
        {
            get
            {
                return _cityChoiceLst;
            }
            set
            {
                // Assigning does not update FilterCityChoiceLst; onCityPickSuccess sets both.
                _cityChoiceLst = value;
				OnPropertyChanged("CityChoiceLst");
            }
        }

        public ObservableCollection<CityChoice> FilterCityChoiceLst
        {
            get
            {
                return _filterCityChoiceLst;
            }
            set
            {
                _filterCityChoiceLst = value;
                OnPropertyChanged("FilterCityChoiceLst");
            }
        }

        public CityChoice SelectedCityChoice
        {
            get
            {
                return _selectedCityChoice;
            }
            set
            {
                // Any row or null can be assigned, including a top-level city that was never
                // marked IsSelected.
                _selectedCityChoice = value;
                OnPropertyChanged("SelectedCityChoice");
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                // Filtering runs after the change notification, so the bound text updates first.
                SearchChange(_searchText);
            }
        }

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Set only by onCityPickSuccess and SearchChange, each time from the filtered list.
        /// </summary>
        public bool IsVisibleEmptyView
        {
            get
            {
                return _isVisibleEmptyView;
            }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged("IsVisibleEmptyView");
            }
        }
    }
}
