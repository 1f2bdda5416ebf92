/*
 * Shows the notifications list, passing switch toggles to a view model it creates and opening a
 * detail page for each tapped notification.
 */
using System;
using FormsEssentials;
using Torreria.Models.Notification;
using torvano.Pages;
using torvano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsView : ContentView
    {
        #region Controls

        NotificationsViewViewModel viewModel;
        #endregion

        #region Constructors
        public NotificationsView()
        {
            InitializeComponent();
 
            Helpers.CommonUtils.AnalyticsSetCurrentScreen(AppResources.LocalizationResources.notification, GetType().Name);

            // The same instance is kept in a field so the event handlers below act on the view
            // model the XAML bindings use.
            BindingContext = viewModel = new NotificationsViewViewModel();
        }
        #endregion


        #region Checked Change
        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            viewModel.NotificationCheckedChange(e.Value);
        }
        #endregion


        async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                ListView LstView = sender as ListView;

                if (LstView != null)
                {
                    // Clears the row selection left by the tap.
                    LstView.SelectedItem = null;
                }
                Notification objData = (e.Item as Notification);
                // Any exception from here is logged by the catch below, because an async void
                // handler has no caller to receive it.
                await NavigationServices.OpenPage(new NotificationPage(objData, objData.Type),true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
