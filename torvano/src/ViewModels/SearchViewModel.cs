/*
 * Filters a fixed list of localized section titles as the user types. Setting SearchText runs
 * SearchData, which does a case-insensitive substring match over FilterData and publishes the hits
 * through ListData and IsVisibleList. BackCommand closes the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FormsEssentials;
using torvano.AppResources;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class SearchViewModel: BaseViewModel
    {
		public ICommand BackCommand { get; private set; }

        private string _searchText;
		public string SearchText
		{
			get
			{
				return _searchText;
			}
			set
			{
				// Every change to the text, including clearing it, reruns the search at once.
				_searchText = value;
				OnPropertyChanged(nameof(SearchText));
				SearchData();
			}
        }

        /// <summary>
        /// Filled once by BindData from the localized resources, and only read after that.
        /// </summary>
        private List<string> FilterData = new List<string>();

		private ObservableCollection<string> _listData;
		public ObservableCollection<string> ListData
		{
		    get
		    {
		        return _listData;
		    }
		    set
		    {
		        _listData = value;
		        OnPropertyChanged(nameof(ListData));
		    }
		}

		private bool _isVisibleList;
		public bool IsVisibleList
		{
		    get
		    {
		        return _isVisibleList;
		    }
		    set
		    {
		        _isVisibleList = value;
		        OnPropertyChanged(nameof(IsVisibleList));
		    }
		}

        public SearchViewModel()
        {
            BackCommand = new Command(TapOnBack);
            BindData();
        }

		private void BindData()
		{
			try
			{
                // Starts empty so the list binding has a collection before the first search.
                ListData = new ObservableCollection<string>();
                FilterData.Add(LocalizationResources.nearstMasjed);
                FilterData.Add(LocalizationResources.notification);
                FilterData.Add(LocalizationResources.chat);
                FilterData.Add(LocalizationResources.religiousHolidaysEvents);
                FilterData.Add(LocalizationResources.islamiccalendar);
                FilterData.Add(LocalizationResources.quotes);
                FilterData.Add(LocalizationResources.torreRiaDes);
                FilterData.Add(LocalizationResources.settings);
                FilterData.Add(LocalizationResources.prayer);
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}
        private async void TapOnBack(object obj)
        {
            try
            {
                await NavigationServices.ClosePage(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

		private void SearchData()
		{
			try
			{
				// Null or empty text hides the list.
				if (!string.IsNullOrEmpty(SearchText))
				{
                    // Both sides are lowercased, so "SET" matches "Settings"; the match can fall
                    // anywhere in the title.
                    var searchList = FilterData.Where(x => x.ToLower().Contains(SearchText.ToLower())).ToList();
					if (searchList != null && searchList.Count > 0)
					{
                        IsVisibleList = true;
                        ListData = new ObservableCollection<string>(searchList);
					}
					else
					{
                        // With no match the list is hidden, but ListData keeps the previous hits
                        // until a later search finds some.
                        IsVisibleList = false;
					}
				}
				else
				{
                    IsVisibleList = false;
				}
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}
	}
}
