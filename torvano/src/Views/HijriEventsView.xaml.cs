/*
 * Shows the Hijri events list: it records an analytics screen view, binds a new view model, and
 * opens a notification page for a tapped item.
 */
using System;
using FormsEssentials;
using Torreria.Models.Notification;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HijriEventsView : ContentView
    {
        HijriEventsViewModel viewModel;
        public HijriEventsView()
        {
            InitializeComponent();

            torvano.Helpers.CommonUtils.AnalyticsSetCurrentScreen(torvano.AppResources.LocalizationResources.hijriEvents, this.GetType().Name);

            // One view model instance is both stored in the field and used as the binding context.
            this.BindingContext = viewModel = new HijriEventsViewModel();
        }

        private async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                var lstView = sender as ListView;
                // Clearing the selection after each tap leaves no row shown as selected.
                if (lstView != null)
                    lstView.SelectedItem = null;


                // If the item is not a Notification, the cast passes null to the page.
                await NavigationServices.OpenPage(new NotificationPage(e.Item as Notification, LocalizationResources._event), true);
            }
            catch (Exception ex)
            {
                // Because the handler is async void and nothing awaits it, failures are logged
                // here.
                ex.LogException();
            }
        }
    }
}
