/*
 * Pages a quotes list from a controller. LoadData asks for the current page, and the controller
 * answers through the IQuotes callbacks onQuotesSuccess or onQuotesFailure, whose work is queued
 * onto the UI thread. Each successful page is appended to quotesList, and the bound QuoteLst is
 * rebuilt from it. page, IsLastPage and IsBusy are shared between the methods: LoadMore advances
 * page only when not busy and not at the end, failures roll page back, and RefreshData starts over
 * at page 1. An empty page marks the end of the list.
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
    public class QuotesViewModel : BaseViewModel, IQuotes
    {
        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadMoreCommand { get; private set; }

        /// <summary>
        /// 1-based number of the page most recently requested.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Set when a page comes back empty; only RefreshData clears it.
        /// </summary>
        private bool IsLastPage = false;
        /// <summary>
        /// Built with this view model as its callback target.
        /// </summary>
        private QuotesController mQuotesController;

        private ObservableCollection<Quotes> _quoteLst;
        public ObservableCollection<Quotes> QuoteLst
        {
            get
            {
                return _quoteLst;
            }
            set
            {
                _quoteLst = value;
                OnPropertyChanged(nameof(QuoteLst));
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
        /// Every quote loaded since the last refresh; QuoteLst is always a fresh copy of it.
        /// </summary>
        private List<Quotes> quotesList = new List<Quotes>();

        public QuotesViewModel()
        {
           
            LoadMoreCommand = new Command(LoadMore);
            RefreshCommand = new Command(RefreshData);
            mQuotesController = new QuotesControllerImpl(this);
            page = 1;
            LoadData();
        }

        /// <summary>
        /// async void, so the constructor and the commands fire it without waiting for the
        /// response.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // IsBusy blocks LoadMore until a callback clears it, or the offline path below.
                IsBusy = true;
                if (CommonUtils.IsConnected)
                {
                    mQuotesController.callQuotesAPI(CommonUtils.DeviceId, page);
                }
                else
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // Offline, the increment made by LoadMore is undone so the next attempt asks
                    // for the same page; page 1 is never decremented.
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

        public void onQuotesSuccess(List<Quotes> quotesModel)
        {
            try
            {
                // The bound properties and the collection are changed on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;

                    // An empty page blocks further LoadMore calls until a refresh.
                    if (quotesModel.Count == 0)
                    {
                        IsLastPage = true;
                    }

                    foreach (var quote in quotesModel)
                    {
                        try
                        {
                            // In English mode the current culture formats the date, for example
                            // "05/03/2021" becomes "05 March 2021"; otherwise ar-AE month names
                            // are used. A date that fails to parse is logged, and that quote is
                            // still added with its GeorgianDateText untouched.
                            var georgianDate = DateTime.ParseExact(quote.GeorgianDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            quote.GeorgianDateText = GlobalSettings.Language == Models.AppLanguage.English ? georgianDate.ToString("dd MMMM yyyy") : georgianDate.ToString("dd MMMM yyyy", new CultureInfo("ar-AE"));
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                        }
                    }

                    quotesList.AddRange(quotesModel);
                    // Replacing the whole collection raises one notification per page instead of
                    // one per item.
                    QuoteLst = new ObservableCollection<Quotes>(quotesList);

                });

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

		/// <summary>
		/// A null or empty message rolls the state back without showing an alert.
		/// </summary>
		public void onQuotesFailure(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async() =>
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    // The failed page is asked for again on the next load more.
                    if (page > 1) page--;
                    if(!string.IsNullOrEmpty(message))
                    {
                        await Application.Current.MainPage.DisplayAlert("", message, LocalizationResources.ok);

                    }
                });

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// quotesList is cleared, but QuoteLst keeps showing the old quotes until the first page
        /// arrives and replaces it.
        /// </summary>
        private void RefreshData(object obj)
        {
            IsPullRefreshing = true;
            page = 1;
            IsLastPage = false;
            quotesList.Clear();
            LoadData();
        }

        /// <summary>
        /// The IsBusy check keeps repeated scroll-end triggers from sending overlapping requests.
        /// With page 3 loaded and idle, a call requests page 4.
        /// </summary>
        private void LoadMore(object obj)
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
