/*
 * Shows a page of quotes inside a master-detail layout, offers to share a tapped quote, and on iOS
 * tablets swaps the menu icon with device orientation. The constructor sets the view model,
 * listens for a "Frame" message that rounds or squares the content frame, and applies the current
 * orientation once. Orientation events reach ChangeUI through Current_OrientationChanged. That
 * handler is attached in the constructor, re-attached on appearing and detached on disappearing.
 */
using FormsEssentials;
using Torreria.Models.Notification;
using torvano.Helpers;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    public partial class QuotesPage : BaseMasterDetailPage
    {
        public QuotesPage()
        {
            InitializeComponent();
            //Name used to identify the page in side menu navigations
            PageName = AppResources.LocalizationResources.quotes;

            BindingContext = new QuotesViewModel();

            // The subscriber key is the literal "Frame", so removing it first drops any handler an
            // earlier instance of this page registered, leaving only this page's frame to react.
            MessagingCenter.Unsubscribe<String, Boolean>("Frame", "UpdateFrameCorner");
            MessagingCenter.Subscribe<String, Boolean>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
            {
                // A presented menu gives the frame a corner radius of 30; a hidden one gives
                // square corners (0).
                mainPageContent.CornerRadius = isPresented ? 30 : 0;
            });

            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        void ChangeUI(DeviceOrientations currentOrientation)
        {
            try
            {
                // On any other platform or idiom the menu image is left as it is.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Tablet)
                {
                    // Landscape shows the menu icon; every other orientation value, including
                    // portrait, shows the arrow.
                    if (currentOrientation == DeviceOrientations.Landscape)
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

        void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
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

        async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                // Clearing the selection removes the row highlight after the tap.
                if (sender is ListView lstView)
                    lstView.SelectedItem = null;

                var item = e.Item as Quotes;
                bool answer = await NavigationServices.DisplayAlert(string.Empty, AppResources.LocalizationResources.shareMessage, AppResources.LocalizationResources.yes, AppResources.LocalizationResources.no, CommonUtils.CommonAlertConfig());
                if (answer)
                {
                    // Joins four parts, each on its own line, in this order: Hijri date, title,
                    // description and author.
                    string shareMessage = string.Format("{0}{1}{2}{3}{4}{5}{6}", item.HijriDate, System.Environment.NewLine, item.Title, System.Environment.NewLine, item.Description, System.Environment.NewLine, item.Author);
                    await CommonUtils.ShareURLAsync("http://l.ead.me/barvIQ", shareMessage);
                }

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
            // Removing before adding keeps one subscription, even though the constructor has
            // already attached the handler once.
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
    }
}
