/*
 * Shows a list bound to a new GregorianEventsViewModel and records the screen for analytics on
 * construction; tapping a row clears its selection and opens a NotificationPage for that item.
 */
using System;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;

using Torreria.Models.Notification;
using FormsEssentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class GregorianEventsView : ContentView
	{
        GregorianEventsViewModel viewModel;
        public GregorianEventsView()
		{
			InitializeComponent();
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.gregorianEvents, GetType().Name);
            BindingContext = viewModel = new GregorianEventsViewModel();
        }

        async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The handler is async void, so exceptions are caught and logged here rather than
            // escaping to the caller.
            try
            {
                if (e.Item == null)
                    return;
                ListView lstView = sender as ListView;
                if (lstView != null)
                    lstView.SelectedItem = null;

                // The `as` cast passes null to NotificationPage when the tapped item is not a
                // Notification.
                await NavigationServices.OpenPage(new NotificationPage(e.Item as Notification,LocalizationResources._event), true);
            }
            catch (Exception ex) { ex.LogException(); }
        }
	}
}
