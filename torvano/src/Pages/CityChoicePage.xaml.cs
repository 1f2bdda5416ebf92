/*
 * Lets the user pick a city from a list bound to CityChoiceViewModel and then go on with the
 * arrow. Tapping a sub-city entry stores it in the view model as the selected choice and marks it,
 * and the arrow hands that stored choice to the view model or shows a validation message if none
 * is stored. Header padding, list margins and the background image follow the device orientation:
 * they are set at construction, on appearing, and on each orientation change while the page is
 * shown.
 */
using System;
using FormsEssentials;
using FormsEssentials.Pages;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CityChoicePage : BaseContentPage
    {
        CityChoiceViewModel viewModel;
        public CityChoicePage()
        {
            InitializeComponent();
            PageName = LocalizationResources.chooseYourCity;
            BindingContext = viewModel = new CityChoiceViewModel();
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
            scrollView.HeightRequest = ScreenSize.ScreenHeight;
            // Row 1 gets the screen height minus a fixed amount, 280 on iOS and 210 elsewhere; a
            // screen height of 800 gives 520 on iOS and 590 otherwise.
            gridView.RowDefinitions[1].Height = Device.RuntimePlatform == "iOS" ? new GridLength(ScreenSize.ScreenHeight - 280) : new GridLength(ScreenSize.ScreenHeight - 210);
        }
        private void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                if (sender is ListView listView)
                    listView.SelectedItem = null;
                CityChoice cityChoice = e.Item as CityChoice;
                // Only sub-city entries can be chosen; tapping any other entry leaves the current
                // choice unchanged.
                if (cityChoice.isSubCity)
                {
                    // Every flag is cleared first, so at most one entry shows as selected.
                    foreach (CityChoice item in viewModel.CityChoiceLst)
                    {
                        item.IsSelected = false;
                    }
                    viewModel.SelectedCityChoice = cityChoice;
                    cityChoice.IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        async void Arrow_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (viewModel.SelectedCityChoice != null)
                    viewModel.ItemClicked(viewModel.SelectedCityChoice);
                else
                    await CommonUtils.ShowValidationMessage(LocalizationResources.cityAlertMsg);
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
        void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                // Any orientation value other than Portrait takes the second value in each of
                // these choices.
                headerView.Padding = orientations == DeviceOrientations.Portrait ? new Thickness(20, 10, 20, 5) : new Thickness(30, 10, 30, 5);
                cityView.Margin = orientations == DeviceOrientations.Portrait ? new Thickness(20) : new Thickness(30, 20);
                imgBg.Source = orientations == DeviceOrientations.Portrait ? "ic_homebg.jpg" : "ic_homebg_land";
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
            // Removing before adding keeps a single subscription even though the constructor
            // already added one, so ChangeUI runs once per turn.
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
