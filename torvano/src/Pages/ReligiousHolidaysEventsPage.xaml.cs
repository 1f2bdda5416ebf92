/*
 * Shows religious holiday events in a flow list with two tabs, Hijri and Gregorian, and lets the
 * user share a tapped event. Picking a tab sets the view model's Hijri flag, restyles the two tab
 * views, empties the event list and calls FilterData to fill it again. When the last loaded item
 * comes into view, the view model's load-more command runs. Device orientation changes swap the
 * menu icon on iOS phones. A message named UpdateFrameCorner rounds or squares the main content
 * frame.
 */
using DLToolkit.Forms.Controls;
using FormsEssentials;
using Torreria.Models;
using Torreria.Models.Notification;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace torvano.Pages
{
    public partial class ReligiousHolidaysEventsPage : BaseMasterDetailPage
    {
        /// <summary>
        /// Set in the constructor before the first ChangeSelection call, because ChangeSelection
        /// and every tab and scroll handler use it.
        /// </summary>
        private ReligiousHolidaysEventsViewModel viewModel;

        public ReligiousHolidaysEventsPage()
        {
            try
            {
                InitializeComponent();
                // The event cards and the loading footer are built in code (HolidayItemTemplate, CreateLoadingTemplate).
                listView.FlowColumnTemplate = new DataTemplate(() => new HolidayItemTemplate().LoadDataTemplate());
                listView.FooterTemplate = CreateLoadingTemplate();

                PageName = LocalizationResources.religiousHolidaysEvents;
                BindingContext = viewModel = new ReligiousHolidaysEventsViewModel();

                // The Hijri tab starts selected; this must follow the view model assignment, or
                // the call would fail on a null view model and only be logged.
                ChangeSelection(hijariView, lblHijari);


                // The subscriber is the same string literal each time, so Unsubscribe drops any
                // callback an earlier page registered under it. Only the newest page's frame then
                // reacts to the message.
                MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
                MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
                {
                    // true (menu shown) gives a 30 radius corner; false gives square corners.
                    mainPageContent.CornerRadius = isPresented ? 30 : 0;
                });

                ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
                // The handler is also added here because OnAppearing removes it before adding it
                // again, so it is never attached twice.
                CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;

            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ChangeUI(DeviceOrientations currentOrientation)
        {
            try
            {
                // Only iOS phones change; other platforms and tablets keep whatever icon the XAML
                // sets.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    // Any orientation other than Portrait, including landscape, shows the arrow.
                    if (currentOrientation == DeviceOrientations.Portrait)
                    {
                        navigationDetailsView.MenuImage = "ic_menu";
                    }
                    else
                    {
                        navigationDetailsView.MenuImage = "ic_arrow";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
        private async void listView_FlowItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                // Clearing the selection keeps no highlight on the card and lets the same card be
                // tapped again.
                var flowListView = sender as FlowListView;
                if (flowListView != null)
                    flowListView.SelectedItem = null;

                var selectedEvent = (e.Item as Events);

                var result = await NavigationServices.DisplayAlert(string.Empty, LocalizationResources.shareMessage,
                    LocalizationResources.yes, LocalizationResources.no, CommonUtils.CommonAlertConfig());

                // Sharing happens only when the user answers yes.
                if (result)
                {
                    // For example, a date "1 Muharram", title "New Year" and description "Start of
                    // the year" give three lines in that order.
                    var msg = $"{selectedEvent.HijriDate}{Environment.NewLine}{selectedEvent.Title}{Environment.NewLine}{selectedEvent.Description}";

                    await CommonUtils.ShareURLAsync("http://share.example/app", msg);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void Handle_Tapped_HijriEvent(object sender, EventArgs e)
        {
            try
            {
                // The flag is set first so it is already in place when ChangeSelection calls
                // FilterData.
                viewModel.IsHijriEvents = true;
                ChangeSelection(hijariView, lblHijari);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void Handle_Tapped_GregorianEvent(object sender, EventArgs e)
        {
            try
            {
                viewModel.IsHijriEvents = false;
                ChangeSelection(gregorianView, lblGregorian);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void ChangeSelection(FormsEssentials.Controls.RoundedCornerView view, FormsEssentials.Controls.Label label)
        {
            try
            {
                // Both tabs are reset to transparent fill and gray text, and then only the chosen
                // one gets teal fill and white text.
                hijariView.FillColor = gregorianView.FillColor = Color.Transparent;
                lblHijari.TextColor = lblGregorian.TextColor = Color.Gray;

                view.FillColor = Color.FromHex(AppColorResources.teal);
                label.TextColor = Color.White;

                // A new empty collection replaces the old one, so no items from the other tab
                // remain while FilterData runs.
                viewModel.EventsLst = new System.Collections.ObjectModel.ObservableCollection<Events>();
                viewModel.FilterData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void listView_FlowItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var items = viewModel.EventsLst;
                // Paging starts only when the item that appears is the last one in the list; on an
                // empty list the index -1 throws, the catch logs it, and nothing loads.
                if (items != null && e.Item == items[items.Count - 1]) {
                    // The command runs only when it exists and reports that it can run.
                    if (viewModel.LoadMoreCommand != null && viewModel.LoadMoreCommand.CanExecute(null))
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
    }
}
