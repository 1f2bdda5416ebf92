/*
 * Shows nearby mosques as a list and a map that swap places by sliding sideways, with the view
 * model deciding which one is visible. The page measures the screen width on each orientation
 * change and uses it as the slide distance for both views. The view model raises MapListAction to
 * start the slide and UpdateMapPins to rebuild the map markers. These handlers and the orientation
 * handler are attached while the page is shown and detached when it hides. Tapping a list row or a
 * marker passes the chosen mosque back to the view model.
 */
using System;
using System.Linq;
using FormsEssentials;
using FormsEssentials.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace torvano.Pages
{
    public partial class NearestMasjedPage : BaseMasterDetailPage
    {
        /// <summary>
        /// Sideways slide distance in device-independent units: the screen width plus 20, so an
        /// offset view sits fully off screen. It stays 0 until ChangeUI runs.
        /// </summary>
        private double width;

        ViewModels.NearestMasjedViewModel viewModel;

        public NearestMasjedPage()
        {
            InitializeComponent();

            this.PageName = AppResources.LocalizationResources.nearstMasjed;
            this.BindingContext = viewModel = new ViewModels.NearestMasjedViewModel();

            // The subscriber is the fixed string "Frame", so removing it first leaves only one
            // callback for this message when the page is built again.
            MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
            MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
            {
                // While the menu is presented the content frame gets corners of radius 30;
                // otherwise the corners are square.
                if (isPresented)
                {
                    mainPageContent.CornerRadius = 30;
                }
                else
                {
                    mainPageContent.CornerRadius = 0;
                }
            });

            // GetLocation is async void, so the constructor carries on without waiting for the map
            // to be centred.
            GetLocation();
            ChangeUI(Plugin.DeviceOrientation.CrossDeviceOrientation.Current.CurrentOrientation);
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
            // Puts the map one slide width to the right, off screen, so the list shows first.
            // ChangeUI has already set width by this point.
            mapGrid.TranslationX = width;
        }

        private void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only rows bound to a Mosque are passed on; other items are ignored.
            if (e.Item is Torreria.Models.Mosque.Mosque item)
            {
                viewModel.TapOnReDirectMosque(item);
            }
        }

        void ChangeUI(Plugin.DeviceOrientation.Abstractions.DeviceOrientations currentOrientation)
        {
            try
            {
                // Pixel width divided by density gives device-independent units, the units
                // TranslationX uses. For example, 1080 px at density 3 gives 360, so width becomes
                // 380.
                var screenWidth = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width / Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Density;
                width = screenWidth + 20;

                if (!viewModel.IsMapVisible)
                {
                    if (currentOrientation == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape ||
                    currentOrientation == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.LandscapeFlipped)
                    {
                        // This works out to width. For example, 380 + (740 − 380) = 740, which
                        // keeps the hidden map off screen after turning to landscape makes the
                        // screen wider.
                        mapGrid.TranslationX = mapGrid.TranslationX + (width - mapGrid.TranslationX);
                    }
                }

                // On iOS phones the menu icon is shown as an arrow whenever the device is not in
                // portrait.
                if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Phone)
                {
                    if (currentOrientation == Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait)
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

        void Current_OrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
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


        async void GetLocation()
        {
            try
            {
                var location = await Helpers.CommonUtils.GetUserLocation();

                // Fixed fallback centre, used when no user location is returned.
                var position = new Position(25.0750853, 54.9475471);
                if (location != null)
                {
                    position = new Position(location.Latitude, location.Longitude);
                }

                // Frames a region with a 20 km radius around the chosen position.
                mapView.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(20)));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.MapListAction += MapListHideShow;
            viewModel.UpdateMapPins += UpdateMapPins;
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(Plugin.DeviceOrientation.CrossDeviceOrientation.Current.CurrentOrientation);
            // Removing the handler before adding it keeps a single handler, even though the
            // constructor already attached one before the first appearance.
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.MapListAction -= MapListHideShow;
            viewModel.UpdateMapPins -= UpdateMapPins;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }

        void MapListHideShow()
        {
            try
            {
                // When the map becomes visible, the list slides left from 0 to −width while the
                // map slides in from width to 0. Both run over 200 ms in 16 ms steps.
                if (viewModel.IsMapVisible)
                {
                    Animation animation = new Animation();


                    animation.Add(0, 1, new Animation((d) =>
                    {
                        lstView.TranslationX = d;
                    }, 0, -width));

                    animation.Add(0, 1, new Animation((d) =>
                    {
                        mapGrid.TranslationX = d;
                    }, width, 0));

                    // The finish callback sets the end offsets exactly, so both views land in
                    // place whatever value the last animation step reached.
                    animation.Commit(this, "MapAnimation", 16, 200, null, (d, b) =>
                    {
                        lstView.TranslationX = -width;
                        mapGrid.TranslationX = 0;
                    }, null);
                }
                else
                {
                    // When the list becomes visible, the slide runs in reverse: the list returns
                    // from −width to 0 and the map moves out to width.
                    Animation animation = new Animation();


                    animation.Add(0, 1, new Animation((d) =>
                    {
                        lstView.TranslationX = d;
                    }, -width, 0));

                    animation.Add(0, 1, new Animation((d) =>
                    {
                        mapGrid.TranslationX = d;
                    }, 0, width));

                    animation.Commit(this, "ListAnimation", 16, 200, null, (d, b) =>
                    {
                        lstView.TranslationX = 0;
                        mapGrid.TranslationX = width;
                    }, null);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void UpdateMapPins()
        {
            try
            {
                // Both collections are emptied before refilling, so markers from an earlier result
                // do not remain.
                mapView.CustomPins.Clear();
                mapView.Pins.Clear();

                foreach (var item in viewModel.MapPins)
                {
                    // Each pin goes into both the custom-pin list and the standard pin list, and
                    // its marker click is routed to ShowItemView.
                    item.MarkerClicked += ShowItemView;
                    mapView.CustomPins.Add(item);
                    mapView.Pins.Add(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void ShowItemView(object sender, PinClickedEventArgs e)
        {
            try
            {
                // The pin's ClassId holds the mosque id as text. A sender that is not a CustomPin
                // throws here, and the exception is logged below.
                string mosqueId = (sender as CustomPin).ClassId;
                // Picks the first mosque whose id matches; if none matches, SelectedMosque becomes
                // null.
                viewModel.SelectedMosque = viewModel.NearstMasjedLst.FirstOrDefault(x => x.MosqueId == mosqueId.ToInt());
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
