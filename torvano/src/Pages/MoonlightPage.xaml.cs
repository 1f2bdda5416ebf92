/*
 * Shows the moon view in a portrait or a landscape layout and keeps that layout in step with the
 * device orientation. The constructor gives two bindable stack layouts their item templates,
 * creates the view model with this page, applies the current orientation and subscribes to
 * orientation changes. ChangeUI switches which views are visible and sets the top grid row's
 * height. PerformMoonAnimation steps one image through the view model's Images frames.
 */
using System;
using torvano.AppResources;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsEssentials;
using FormsEssentials.Pages;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoonlightPage : BaseContentPage
    {
        MoonlightViewModel viewModel;

        public MoonlightPage()
        {
            InitializeComponent();
            // Templates are set after InitializeComponent because the named stack layouts exist
            // only once it has run.
            stackMoonView.SetValue(FormsEssentials.Controls.BindableStackLayout.ItemDataTemplateProperty, CreateMoonDayTemplate());
            stackMoonViewLandscape.SetValue(FormsEssentials.Controls.BindableStackLayout.ItemDataTemplateProperty, CreateMoonItemTemplate());
            PageName = LocalizationResources.moon;

            // The field keeps the same instance the bindings use, so PerformMoonAnimation reads
            // its frames from the bound view model.
            BindingContext = viewModel = new MoonlightViewModel(this);

            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            // The handler is added here, taken off in OnDisappearing and added again in OnAppearing.
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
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

        private void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                // Every orientation other than Portrait takes the landscape branch.
                if (orientations == DeviceOrientations.Portrait)
                {
                    landscapeView.IsVisible = false;
                    portraitView.IsVisible = true;
                    navigationDetailsView.IsVisible = true;

                    // The resource is converted to double through its string form. If the key is
                    // missing or not numeric, the catch logs the error after the views have
                    // already been switched.
                    gridLayout.RowDefinitions[0].Height = new GridLength(Convert.ToDouble((Application.Current.Resources["NavigationAreaHeight"]).ToString()));
                }
                else
                {
                    landscapeView.IsVisible = true;
                    portraitView.IsVisible = false;
                    navigationDetailsView.HeightRequest = 0;
                    navigationDetailsView.IsVisible = false;
                    // Landscape uses a fixed top row of 20 units in place of the navigation area
                    // height.
                    gridLayout.RowDefinitions[0].Height = new GridLength(20);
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
            // Removing the handler before adding it keeps one subscription, since the constructor
            // has already added it before the first appearance.
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }

        public void PerformMoonAnimation(int count)
        {
            try
            {
                // Keeps the last frame index within 0 to 47: after the arc ends the last frame shows,
                // before it starts the first, so Images needs at least 48 entries when count is 47
                // or more.
                if (count > 47)
                {
                    count = 47;
                }
                else if (count < 0)
                {
                    count = 0;
                }

                // The image is picked once per call, so turning the device mid-animation keeps
                // animating the image chosen at the start.
                var imgview = CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.Portrait
                    ? imgRise
                    : imgRiseLandScape;

                var animation = new Animation
                {
                    {
                        0, 1,
                        new Animation(c => imgview.Source = viewModel.Images[c.ToInt()], 0, count)
                    }
                };

                // This ticks every 16 ms for 2200 ms. Committing again under the same name on the
                // same image replaces the running animation.
                animation.Commit(imgview, "ImageAnim", 16, 2200);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
