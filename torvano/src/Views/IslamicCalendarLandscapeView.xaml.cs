/*
 * Landscape Islamic calendar view that records an analytics screen visit when built and opens
 * event or quote list pages on tap, logging navigation failures.
 */
using System;
using DLToolkit.Forms.Controls;
using FormsEssentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarLandscapeView : ContentView
    {
        public IslamicCalendarLandscapeView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so no visit is recorded if XAML loading throws.
            Helpers.CommonUtils.AnalyticsSetCurrentScreen(AppResources.LocalizationResources.islamiccalendar, GetType().Name);
        }

        void listView_FlowItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
        }

        async void Events_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Nothing awaits an async void handler, so this catch keeps navigation errors from
                // going unhandled.
                await NavigationServices.OpenPage(new torvano.Pages.EventListPage(), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void Quotes_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A fresh page is built on every tap.
                await NavigationServices.OpenPage(new torvano.Pages.QuoteListPage(), true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
