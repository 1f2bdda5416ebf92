/*
 * Shows a list of events, asks the bound view model to load more when the last loaded event comes
 * into view, and offers to share an event when it is tapped. The view model field is set only when
 * the binding context changes, so both handlers rely on that having happened first. Each handler
 * logs any exception instead of letting it escape.
 */
using System;
using System.Collections.ObjectModel;
using FormsEssentials;
using Torreria.Models.Notification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torvano.Helpers;
using torvano.ViewModels;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsView : ContentView
    {
        ReligiousHolidaysEventsViewModel viewModel;

        public EventsView()
        {
            InitializeComponent();
            CommonUtils.AnalyticsSetCurrentScreen(AppResources.LocalizationResources._event, GetType().Name);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A binding context of another type leaves the field null, so the handlers then
                // throw inside their try blocks and only log.
                viewModel = BindingContext as ReligiousHolidaysEventsViewModel;
            }
        }

        void listView_FlowItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                ObservableCollection<Events> collection = viewModel.EventsLst;
                if (collection != null)
                {
                    // An empty collection gives index -1 here, which throws and is logged, so no
                    // load is triggered.
                    var lastItem = collection[collection.Count - 1];
                    if (e.Item == lastItem && viewModel.LoadMoreCommand != null && viewModel.LoadMoreCommand.CanExecute(null))
                    {
                        viewModel.LoadMoreCommand.Execute(null);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void listView_FlowItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }

                var listVew = (sender as DLToolkit.Forms.Controls.FlowListView);
                if (listVew != null)
                {
                    listVew.SelectedItem = null; //clearing the selection
                }

                var item = e.Item as Events;

                bool isSure = await NavigationServices.DisplayAlert(string.Empty, AppResources.LocalizationResources.shareMessage, AppResources.LocalizationResources.yes, AppResources.LocalizationResources.no, CommonUtils.CommonAlertConfig());
                if (isSure)
                {
                    // For example, a date "1 Muharram" and title "New Year" give "1 Muharram", a
                    // newline, "New Year", a newline, then the description.
                    string desc = item.HijriDate + Environment.NewLine + item.Title + Environment.NewLine + item.Description;
                    await CommonUtils.ShareURLAsync(@"http://link.example/events", desc);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
