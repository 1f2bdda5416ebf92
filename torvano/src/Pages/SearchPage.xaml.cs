/*
 * Search page whose list taps route the app to another page through the master page, mark the
 * matching side-menu entry as selected, then close the search page. The prayer entry is the
 * exception: it inserts a prayer page built from the prayer list passed in, and the search page
 * stays open.
 */
using FormsEssentials;
using Torreria.Models.Home;
using torvano.AppResources;
using torvano.Helpers;
using torvano.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace torvano.Pages
{
	public partial class SearchPage : FormsEssentials.Pages.BaseContentPage
	{
		SearchViewModel viewModel;
		MainMasterPage _masterPage;
		/// <summary>
		/// Prayer list held from construction and copied with ToList when a prayer page is created.
		/// </summary>
		ObservableCollection<Prayer> _lstprayer;
		public SearchPage(MainMasterPage masterPage, ObservableCollection<Prayer> lstprayer)
		{
			InitializeComponent();
			PageName = LocalizationResources.search;
			_lstprayer = lstprayer;
			_masterPage = masterPage;
			BindingContext = viewModel = new SearchViewModel();
		}

		/// <summary>
		/// Marks exactly the side-menu items whose title equals the given title and clears every
		/// other item.
		/// </summary>
		void UpdateSideMenuData(string title)
		{
			try
			{
				// When the master is not a SideMenu, nothing is changed.
				if (_masterPage.Master is SideMenu)
				{
					SideMenu menu = _masterPage.Master as SideMenu;
					var SideMenuDataArray = menu.viewModel.SideMenuData;
					foreach (var menuItem in SideMenuDataArray)
					{
						menuItem.IsSelected = menuItem.Title.Equals(title);
					}
					// Assigns a new collection holding the same items instead of leaving the
					// existing one in place.
					menu.viewModel.SideMenuData = new ObservableCollection<SideMenuModel>(SideMenuDataArray);
				}
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		async void CustomListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// A tapped item that is not a string gives null, so Equals throws and the
				// exception is logged.
				string title = e.Item as string;
				if (title.Equals(LocalizationResources.nearstMasjed))
				{
					_masterPage.ChangePage(new NearestMasjedPage());
					// The side-menu label can differ from the tapped label, as here and for the
					// info page.
					UpdateSideMenuData(LocalizationResources.mosques);
				}

				else if (title.Equals(LocalizationResources.notification))
				{
					_masterPage.ChangePage(new NotificationPage(null, ""));
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.chat))
				{
					_masterPage.ChangePage(new ChatPage());
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.religiousHolidaysEvents))
				{
					_masterPage.ChangePage(new ReligiousHolidaysEventsPage());
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.islamiccalendar))
				{
					_masterPage.ChangePage(new IslamicCalendarMenuPage());
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.quotes))
				{
					_masterPage.ChangePage(new QuotesPage());
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.torreRiaDes))
				{
					_masterPage.ChangePage(new InfoPage());
					UpdateSideMenuData(LocalizationResources.torreRia);
				}
				else if (title.Equals(LocalizationResources.settings))
				{
					_masterPage.ChangePage(new SettingsPage());
					UpdateSideMenuData(title);
				}
				else if (title.Equals(LocalizationResources.prayer))
				{
					await CommonUtils.InsertPageBefore(new PrayerPage(_lstprayer.ToList()), true);
				}
				// Any title except prayer closes this page, including titles that matched no
				// branch.
				if (!title.Equals(LocalizationResources.prayer))
				{
					await FormsEssentials.NavigationServices.ClosePage(true);

				}

			}
			catch (Exception ee)
			{
				ee.LogException();
			}
		}
	}
}
