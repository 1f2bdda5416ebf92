/*
 * An information page that uses an InfoViewModel as its binding context, rounds its content
 * frame's corners when an "UpdateFrameCorner" message arrives, and on iOS phones swaps the menu
 * image to match the device orientation. The orientation handler is attached in the constructor
 * and re-attached each time the page appears.
 */
using FormsEssentials;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using Xamarin.Forms;

namespace torvano.Pages
{
    public partial class InfoPage : BaseMasterDetailPage
    {
        public InfoPage()
        {
            InitializeComponent();
            PageName = "Info";
            BindingContext = new InfoViewModel();
			// Removing any earlier registration made under the same subscriber string first means
			// only this page's callback answers the message.
			MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
            MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
            {
                // A true flag gives a 30 corner radius and false gives square corners.
                mainPageContent.CornerRadius = isPresented ? 30 : 0;
            });
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        void ChangeUI(DeviceOrientations currentOrientation)
        {
            try
            {
                // Only iOS phones change the image; other platforms and tablets keep whatever
                // image the view already has.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    if (currentOrientation == DeviceOrientations.Portrait)
                    {
                        navigationDetailsView.MenuImage = "ic_menu";
                    }
                    else
                    {
                        // Any orientation other than Portrait, such as landscape, shows the arrow
                        // image.
                        navigationDetailsView.MenuImage = "ic_arrow";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void Current_OrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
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
            // The constructor has already attached the handler before the first OnAppearing, so
            // removing it first keeps a single subscription and stops ChangeUI running twice per
            // turn.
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
