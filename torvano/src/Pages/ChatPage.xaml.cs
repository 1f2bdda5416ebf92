/*
 * Chat page that binds to a ChatViewModel, whose busy flag the web view clears once navigation
 * ends. It rounds its main frame's corners while an "UpdateFrameCorner" message reports the menu
 * as presented. On iOS phones it switches the navigation view's menu image between a menu and an
 * arrow icon as the device orientation changes, and it keeps that orientation handler attached
 * only while the page is visible.
 */
using torvano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsEssentials;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.DeviceOrientation;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : BaseMasterDetailPage
    {
        ChatViewModel _viewModel;
        public ChatPage()
        {
            InitializeComponent();

            PageName = torvano.AppResources.LocalizationResources.chat;

            BindingContext = _viewModel = new ChatViewModel();

            // The subscriber key is the string "Frame", so unsubscribing first makes each new
            // ChatPage replace the previous page's handler rather than adding a second one.
            MessagingCenter.Unsubscribe<string, bool>("Frame", "UpdateFrameCorner");
            MessagingCenter.Subscribe<string, bool>("Frame", "UpdateFrameCorner", (sender, isPresented) =>
            {
                // A true flag gives a corner radius of 30 and a false flag square corners.
                mainPageContent.CornerRadius = isPresented ? 30 : 0;
            });

            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        private void ChangeUI(DeviceOrientations currentOrientation)
        {
            try
            {
                // Other platforms and tablets keep whatever image the view already has.
                if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
                {
                    // Only Portrait shows the menu icon, so landscape and any other reported
                    // orientation all show the arrow.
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
            catch (System.Exception ex)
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
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // The navigation result is not checked, so a failed load also clears the busy
                // flag.
                _viewModel.IsBusy = false;
            }
            catch (System.Exception ex)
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
            // Removing before adding keeps a single handler on the first appearance, because the
            // constructor has already attached one.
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
