/*
 * Side-menu page whose constructor loads the XAML, sets the page title and binds a new
 * SideMenuViewModel. When the page is attached to a parent it keeps that parent as MasterPage.
 * Tapping a list row marks the matching menu entry as selected and swaps the master page's content
 * for the page tied to that entry's title. Tapping the moon image toggles the menu and opens a
 * separate page through NavigationServices. Each handler catches and logs its own exceptions, so
 * failures never leave the page.
 */
using System;
using FormsEssentials.Pages;
using FormsEssentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torvano.ViewModels;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideMenu : BaseContentPage
    {
        /// <summary>
        /// Kept alongside BindingContext so the tap handler can reach SideMenuData directly.
        /// </summary>
        public SideMenuViewModel viewModel;

        public MainMasterPage MasterPage { get; set; }

        public SideMenu()
        {
            try
            {
                InitializeComponent();

                Title = AppResources.LocalizationResources.torreRia;

                BindingContext = viewModel = new SideMenuViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The as-cast yields null for any other parent type, and later calls on MasterPage
            // would then throw into the handlers' catch blocks.
            this.MasterPage = (Parent as MainMasterPage);
        }

        private void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tapped item of another type gives null here, and the Title access below throws
                // and is logged.
                var item = e.Item as SideMenuModel;
                // Clears the list's own highlight; the chosen entry is shown through the
                // IsSelected flags instead.
                lstView.SelectedItem = null;

                foreach (var menuItem in viewModel.SideMenuData)
                {
                    // Matching is by title, so entries sharing a title would all be marked
                    // selected.
                    menuItem.IsSelected = item.Title == menuItem.Title;
                }

                OpenPage(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void OpenPage(SideMenuModel selecteditem)
        {
            try
            {
                // Titles are compared with localized resource strings, so the menu data must take
                // its titles from the same resources; an unmatched title changes nothing.
                if (selecteditem.Title.Equals(AppResources.LocalizationResources.home))
                {
                    MasterPage.ChangePage(new HomePage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.mosques))
                {
                    MasterPage.ChangePage(new NearestMasjedPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.notification))
                {
                    MasterPage.ChangePage(new NotificationPage(null, ""), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.chat))
                {
                    MasterPage.ChangePage(new ChatPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.religiousHolidaysEvents))
                {
                    MasterPage.ChangePage(new ReligiousHolidaysEventsPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.quotes))
                {
                    MasterPage.ChangePage(new QuotesPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.torreRia))
                {
                    MasterPage.ChangePage(new InfoPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.settings))
                {
                    MasterPage.ChangePage(new SettingsPage(), true);
                }
                else if (selecteditem.Title.Equals(AppResources.LocalizationResources.islamiccalendar))
                {
                    MasterPage.ChangePage(new IslamicCalendarMenuPage(), true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void MoonImageTapped(object sender, EventArgs e)
        {
            try
            {
                // Closes or opens the menu before pushing the page.
                MasterPage.ToggleMasterPage();
                await NavigationServices.OpenPage(new MoonlightPage(), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
