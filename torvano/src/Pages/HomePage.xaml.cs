using System;
using System.Linq;
using FormsEssentials;
using FormsEssentials.Controls;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    /// <summary>
    /// Xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseMasterDetailPage
    {
        /// <summary>
        /// The ViewModel
        /// </summary>
        HomeViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="HomePage"/> class.
        /// </summary>
        public HomePage()
        {
            // Any failure here is only logged, so the page can still appear with part of its setup
            // missing.
            try
            {
                InitializeComponent();
                PageName = AppResources.LocalizationResources.home;
                viewModel=new HomeViewModel();
                BindingContext = viewModel;
                // Applies the layout for the orientation at construction, since OrientationChanged
                // only fires on later rotations.
                ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
                CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;

                navView.MenuImageTintColor = Color.Default;
                navView.RightImageTintColor = Color.Black;

                // Clears any handler left by an earlier HomePage for the same sender type and
                // message, so only this page's lambda resizes the corner when the message arrives.
                MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");

                MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
                {
                    // True rounds the content frame to a radius of 30, false makes it square.
                    mainPageContent.CornerRadius = isPresented ? 30 : 0;
                });
                navView.RightCommand = new Command(TapOnSearch);
                headerView.FlowDirection = FlowDirection.LeftToRight;
            }
            catch (Exception ex)
            {
                //when exception occurs
                ex.LogException();
            }
        }

        /// <summary>
        /// Taps the on search.
        /// </summary>
        /// <param name="obj">The object.</param>
        private async void TapOnSearch(object obj)
        {
            try
            {
                // The search page receives the same Prayers the view model holds.
                await NavigationServices.OpenPage(new SearchPage(MasterPage,viewModel.Prayers));
            }
            catch (Exception ex)
            {
                //when exception occurs
                ex.LogException();
            }
        }

        /// <summary>
        /// Handles the OrientationChanged event of the Current control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="OrientationChangedEventArgs"/> instance containing the event data.</param>
        private void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex)
            {
                //when exception occurs
                ex.LogException();
            }
        }

        /// <summary>
        /// change the UI orientation wise
        /// </summary>
        /// <param name="orientations">The orientations.</param>
        private void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                // Every orientation other than Portrait, including any unknown value, takes the
                // landscape branch.
                if (orientations == DeviceOrientations.Portrait)
                {
                    landscapeView.IsVisible = false;
                    portraitView.IsVisible = true;
                    navView.IsVisible = true;

                    gridLayout.RowDefinitions[0].Height=new GridLength(Convert.ToDouble(Application.Current.Resources["NavigationAreaHeight"].ToString()));
                    imgBg.Source = "ic_homebg.jpg";
                }
                else
                {
                    landscapeView.IsVisible = true;
                    portraitView.IsVisible = false;
                    navView.IsVisible = false;

                    // Landscape hides the navigation bar, so its row collapses to zero height.
                    gridLayout.RowDefinitions[0].Height = new GridLength(0);
                    imgBg.Source = "ic_homebg_land";
                }
            }
            catch (Exception ex)
            {
                //when exception occurs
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

        private async void PrayerTile_Tapped(object sender, EventArgs e)
        {
            try
            {
                // ToList passes the prayer page a snapshot of Prayers taken at tap time.
                await NavigationServices.OpenPage(new PrayerPage(viewModel.Prayers.ToList()));
            }
            catch (Exception ex)
            {
                //when exception occurs
                ex.LogException();
            }
        }
    }
}
