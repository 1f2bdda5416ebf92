/*
 * Lists nearby mosques in pages, both as a list and as map pins, and lets the user filter,
 * refresh, switch between list and map, and open directions. The controller is built around this
 * instance; LoadData starts a request for the current page, and onNearByMosqueSuccess or
 * onNearByMosqueFailure finish it on the main thread. The fields page, IsLastPage and IsBusy, and
 * the accumulated MosquesList, are shared by every path. LoadMore advances the page before loading
 * and failures step it back. A refresh or a new filter resets to page 1 with an empty list before
 * loading.
 */
using torvano.AppResources;
using FormsEssentials;
using FormsEssentials.Controls;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.Mosque;
using torvano.Helpers;
using torvano.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using FormsEssentials.DependencyServices;
using Torreria.Views;

namespace torvano.ViewModels
{
    public class NearestMasjedViewModel : BaseViewModel, IMosque
    {
        /// <summary>
        /// Page number sent with the next request, starting at 1. LoadMore raises it before
        /// loading, and a failure or a missing connection lowers it again.
        /// </summary>
        int page;
        /// <summary>
        /// Set once a page comes back empty; a refresh or a new filter clears it, as they restart
        /// from page 1.
        /// </summary>
        bool IsLastPage;
        bool _isPullRefreshing;

        bool _isRefreshing;
        bool _isListEmpty;
        bool _isMapVisible;
        ObservableCollection<Mosque> _nearstMasjedLst;
        List<CustomPin> _mapPins;
        /// <summary>
        /// Every mosque loaded since the last reset, page after page. Each success appends to it
        /// and rebuilds both the pins and the bound list from all of it.
        /// </summary>
        List<Mosque> MosquesList;
        Mosque _selectedMosque;
        IMosqueController mMosqueViewController;

        public ICommand RefreshCommand { private set; get; }
        public ICommand LoadMoreCommand { private set; get; }
        public ICommand MapListCommand { private set; get; }
        public ICommand HideMosqueCommand { private set; get; }
        public ICommand SearchCommand { private set; get; }
        /// <summary>
        /// Set by the view and invoked after the map/list toggle flips IsMapVisible.
        /// </summary>
        public Action MapListAction { set; get; }
        /// <summary>
        /// Set by the view and invoked after each successful load, once MapPins has been rebuilt.
        /// </summary>
        public Action UpdateMapPins { get; set; }
        /// <summary>
        /// Backs FindMasjidFilter. While it is null, LoadData falls back to default search values.
        /// </summary>
        public FindMasjidFilter _findMasjidFilter;

        public NearestMasjedViewModel()
        {
            // The controller is given this instance, which implements IMosque.
            mMosqueViewController = new MosqueControllerImpl(this);
            MosquesList = new List<Mosque>();
            MapPins = new List<CustomPin>();
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);
            MapListCommand = new Command(TapOnMapList);
            SearchCommand = new Command(TapOnSearch);
            HideMosqueCommand = new Command(() => SelectedMosque = null);
            // The first request asks for page 1, and loading starts as soon as the view model is
            // built.
            page = 1;
            LoadData();
        }

        /// <summary>
        /// The request is not awaited here. IsBusy stays true until a callback or the catch below
        /// clears it, and LoadMore relies on that to block overlapping requests.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                IsBusy = true;
                if (CommonUtils.IsConnected)
                {
                    // With no filter the request uses radius 10, false for both flags and type 0.
                    // The language is "en" only for English and "ar" for any other setting.
                    mMosqueViewController.callNearByMosqueAPI("", "", FindMasjidFilter != null ? FindMasjidFilter.KM : 10, page
                    , FindMasjidFilter != null ? FindMasjidFilter.Woman : false, FindMasjidFilter != null ? FindMasjidFilter.SpecialNeeds : false, FindMasjidFilter != null ? FindMasjidFilter.MosqueType : 0, GlobalSettings.Language == Models.AppLanguage.English ? "en" : "ar");
                }
                else
                {
                    // Nothing was requested, so the flags and the page are reset as on a failure.
                    IsBusy = false;
                    IsPullRefreshing = false;
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    // For example, page 3 drops to 2, so the next LoadMore asks for 3 again; page
                    // 1 is never lowered.
                    if (page > 1) page--;
                    await NavigationServices.DisplayAlert(LocalizationResources.noInternet, LocalizationResources.ok,
                                        CommonUtils.CommonAlertConfig());
                }
            }
            catch (Exception ex)
            {
                // IsBusy is cleared so LoadMore can run again after an exception.
                IsBusy = false;
                ex.LogException();
            }

        }

        public async void TapOnReDirectMosque(Mosque mosque)
        {
            try
            {
                if (mosque != null)
                {
                    var latitude = mosque.Latitude;
                    var longitude = mosque.Longitude;

                    // Only the destination is filled in, from the mosque's latitude and longitude
                    // as stored.
                    await CommonUtils.OpenURLAsync($"http://maps.google.com/maps?saddr=&daddr={latitude},{longitude}");
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void onNearByMosqueSuccess(List<Torreria.Models.Mosque.Mosque> mosqueModel)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // An empty page sets IsLastPage, and LoadMore then makes no more requests. The
                    // list and pins are still rebuilt below.
                    if (mosqueModel.Count == 0)
                    {
                        IsLastPage = true;
                    }
                    // Pins are rebuilt from the whole accumulated list rather than only the new
                    // page, so the map matches the list. For example, two pages of 10 give 20
                    // pins.
                    MapPins.Clear();
                    MosquesList.AddRange(mosqueModel);
                    foreach (var itm in MosquesList)
                    {
                        MapPins.Add(new CustomPin()
                        {

                            Address = itm.Address,
                            Label = itm.MosqueName ?? "Mosque",
                            PinTitle = itm.MosqueName ?? "Mosque",
                            ClassId = itm.MosqueId.ToString(),
                            Position = new Position(itm.Latitude.ToDouble(), itm.Longitude.ToDouble())
                        });
                    }
                    // A new collection instance replaces the old one, so the binding sees a single
                    // property change.
                    NearstMasjedLst = new ObservableCollection<Mosque>(MosquesList);
                    // True only when nothing has been accumulated since the last reset.
                    IsListEmpty = MosquesList.Count == 0;

                    // The map is told to refresh even with no pin, so pins of old results go.
                    UpdateMapPins?.Invoke();

                });

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void onNearByMosqueFailure(string message)
        {
            try
            {
                // The lambda is async so the alert is awaited on the main thread after the flags
                // are cleared.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    DependencyService.Get<ICommonUtils>().DismissLoading();
                    // The failed page is asked for again on the next load more.
                    if (page > 1) page--;
                    // Shows the message passed to this callback as it is.
                    await NavigationServices.DisplayAlert(message, LocalizationResources.ok);
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Pull-to-refresh: the accumulated list and paging are reset, but NearstMasjedLst is left
        /// alone. The old items stay visible until the next success replaces them.
        /// </summary>
        void RefreshData(object obj)
        {

            IsPullRefreshing = true;
            MosquesList = new List<Mosque>();
            page = 1;
            IsLastPage = false;
            LoadData();
        }

        void TapOnMapList(object obj)
        {
            // The setter also raises MapListIcon, so the toggle icon changes with the view.
            IsMapVisible = !IsMapVisible;
            MapListAction?.Invoke();
        }

        async void TapOnSearch(object obj)
        {
            try
            {
                // The popup receives the current filter, which is null until one has been chosen.
                MasjidFilterPopup popup = new MasjidFilterPopup(FindMasjidFilter);
                // Removing the handler before adding it keeps a single subscription.
                popup.DoneAction -= MasjidFilterPopup_DoneAction;
                popup.DoneAction += MasjidFilterPopup_DoneAction;
                await NavigationServices.OpenPopupPage(popup, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Applies a filter chosen in the popup. It resets paging, stores the filter, and empties
        /// both lists so the view clears at once. It then loads page 1 with the new values.
        /// </summary>
        private void MasjidFilterPopup_DoneAction(FindMasjidFilter findMasjidFilter)
        {
            try
            {
                page = 1;
                IsLastPage = false;
                FindMasjidFilter = findMasjidFilter;
                // The loading indicator is dismissed by the load callbacks or the no-connection
                // branch, or by the catch below if setup throws.
                DependencyService.Get<ICommonUtils>().ShowLoading("", "");
                MosquesList = new List<Mosque>();
                NearstMasjedLst = new ObservableCollection<Mosque>();
                LoadData();
            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        void LoadMore(object obj)
        {
            try
            {
                // No request is made after an empty page, nor while another is still running.
                if (IsLastPage == true || IsBusy)
                {
                    return;
                }
                // The page is raised before the request, and onNearByMosqueFailure undoes this if
                // the request fails.
                page++;
                LoadData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #region Bindable Properties

        public ObservableCollection<Mosque> NearstMasjedLst
        {
            get => _nearstMasjedLst;
            set
            {
                _nearstMasjedLst = value;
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

        public bool IsMapVisible
        {
            get => _isMapVisible;
            set
            {
                _isMapVisible = value;
                OnPropertyChanged();
                // MapListIcon is derived from this flag, so its change is raised here as well.
                OnPropertyChanged("MapListIcon");
            }
        }

        public List<CustomPin> MapPins
        {
            get => _mapPins;
            set
            {
                _mapPins = value;
                OnPropertyChanged();
            }
        }

        public Mosque SelectedMosque
        {
            get => _selectedMosque;
            set
            {
                _selectedMosque = value;
                OnPropertyChanged();
                // IsMosqueVisible is derived from the selection, so its change is raised here as
                // well.
                OnPropertyChanged("IsMosqueVisible");
            }
        }

        /// <summary>
        /// Returns "ic_map" while the map is hidden and "ic_list" while it is shown.
        /// </summary>
        public string MapListIcon
        {
            get
            {
                if (!IsMapVisible)
                    return "ic_map";
                else
                    return "ic_list";
            }
        }

        /// <summary>
        /// True whenever a mosque is selected; HideMosqueCommand clears the selection to hide it.
        /// </summary>
        public bool IsMosqueVisible
        {
            get
            {
                if (SelectedMosque == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Setting the filter does not reload anything; MasjidFilterPopup_DoneAction calls LoadData
        /// after setting it.
        /// </summary>
        public FindMasjidFilter FindMasjidFilter
        {
            get { return _findMasjidFilter; }
            set
            {
                _findMasjidFilter = value;
                OnPropertyChanged();
            }
        }
        #endregion

    }
}
