/*
 * Shows an Islamic calendar and a grid of prayer items, and opens the event list or quote list
 * page when those areas are tapped. Each navigation is awaited inside a try block and any
 * exception is logged, because an exception escaping an async void handler cannot reach a caller.
 */
using torvano.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarView : ContentView
    {

        public IslamicCalendarView()
        {
            // This must run first so that calendar and listView, created from the XAML, exist
            // before their templates are assigned.
            InitializeComponent();
            // The month header and the prayer cards are built in code (CreateHeaderSectionView, PrayerItemTemplate).
            calendar.HeaderSectionTemplate = new DataTemplate(CreateHeaderSectionView);
            listView.FlowColumnTemplate = new DataTemplate(() => new PrayerItemTemplate().LoadDataTemplate());
            // Logs this screen under the localized calendar title and this class's name.
            CommonUtils.AnalyticsSetCurrentScreen(AppResources.LocalizationResources.islamiccalendar, this.GetType().Name);
        }

        /// <summary>
        /// Empty, so tapping a prayer item does nothing.
        /// </summary>
        private void listView_FlowItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private async void Events_Tapped(object sender, EventArgs e)
        {
            try
            {
                await FormsEssentials.NavigationServices.OpenPage(new Pages.EventListPage());
            }
            catch (Exception ex)
            {

                FormsEssentials.Extensions.LogException(ex);
            }

        }

        private async void Quotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                await FormsEssentials.NavigationServices.OpenPage(new Pages.QuoteListPage());
            }
            catch (Exception ex)
            {

                FormsEssentials.Extensions.LogException(ex);
            }
        }
    }
}
