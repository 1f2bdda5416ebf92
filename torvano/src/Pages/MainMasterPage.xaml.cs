/*
 * Hosts the app's side menu and swaps its detail page. The constructor hides the navigation bar,
 * wires an iOS-only shrink-and-round animation on the detail content whenever the menu opens or
 * closes, installs SideMenu with a HomePage detail, and runs first-launch checks. On the first
 * launch it compares the installed version with the store's, may offer an update or a rating
 * popup, and on Android offers battery optimisation settings. ChangePage gives each new detail
 * page a reference back to this page before showing it. Exceptions in these methods are logged,
 * not rethrown.
 */
using System;
using System.Threading.Tasks;
using FormsEssentials;
using FormsEssentials.Controls;
using FormsEssentials.DependencyServices;
using FormsEssentials.Helper;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Popups;
using Plugin.LatestVersion;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    public partial class MainMasterPage : MasterDetailPage
    {
        public MainMasterPage()
        {
            InitializeComponent();

            // Setting Flow Direction
            FlowDirection = FormsConstants.AppFlowDirection;

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The animation only runs when Detail is a BaseMasterDetailPage, and it acts on the
            // Frame held inside that page's GradientContentView.
            IsPresentedChanged += async (sender, e) =>
            {
                if (Detail is BaseMasterDetailPage)
                {
                    var gradientContentView = ((BaseMasterDetailPage)Detail).Content as GradientContentView;
                    var mainPageContent = gradientContentView.Content;
                    var safeGridView = mainPageContent as Frame;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        if (IsPresented)
                        {
                            // Bounce Animation
                            Animation masterAnimation = new Animation();
                            // Opening shrinks the Frame to 90% width and 80% height and rounds its
                            // corners from 0 to 30, over 300 ms with a 16 ms rate.
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.ScaleX = v, 1, 0.9));
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.ScaleY = v, 1, 0.8));
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.CornerRadius = v.ToInt(), 0, 30));
                            masterAnimation.Commit(safeGridView, "SideMenuOpened", 16, 300);
                        }
                        else
                        {
                            // Back To Automatic View
                            Animation masterAnimation = new Animation();
                            // Closing runs the same three ranges in reverse, restoring full size
                            // and square corners.
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.ScaleX = v, 0.9, 1));
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.ScaleY = v, 0.8, 1));
                            masterAnimation.Add(0, 1, new Animation(v => safeGridView.CornerRadius = v.ToInt(), 30, 0));
                            masterAnimation.Commit(safeGridView, "SideMenuClosed", 16, 300);
                        }
                    }
                }
            };

            // A constructor cannot await, so this runs unawaited and finishes after its one-second
            // delay.
            ChangeMasterPage();

            CheckPowerSavingMode();
        }

        private async void CheckPowerSavingMode()
        {
            try
            {
                // The flag is cleared before any await, so these prompts are requested only once,
                // even if a later step throws.
                if (Settings.IsAppFirst)
                {
                    Settings.IsAppFirst = false;

                    // Not awaited, so the version dialog and the Android battery alert can be
                    // requested at about the same time.
                    CheckAppVersion();

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        if (await NavigationServices.DisplayAlert(LocalizationResources.powerSavingModeTitle, LocalizationResources.powerSavingModeDec,
                           LocalizationResources.ok, CommonUtils.CommonAlertConfig()))
                        {
                            DependencyService.Get<ICommonUtils>().OpenBATTERY_OPTIMIZATIONS();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        private async void CheckAppVersion()
        {
            try
            {
                string AppLatestVersionNumber = CrossLatestVersion.Current.InstalledVersionNumber;
                var storeVersion = await CrossLatestVersion.Current.GetLatestVersionNumber();
                // Plain string inequality, so any difference between the two numbers triggers the
                // update prompt, including a store number lower than the installed one.
                if (storeVersion != AppLatestVersionNumber)
                {
                    if (await NavigationServices.DisplayAlert(LocalizationResources.appUpdate, LocalizationResources.appNewVersionAvailable,
                        LocalizationResources.update, LocalizationResources.later, CommonUtils.CommonAlertConfig()))
                    {
                        await CrossLatestVersion.Current.OpenAppInStore();
                    }
                    else
                    {
                        // The rating popup appears when the update is declined or when the
                        // versions match, unless the app is already rated.
                        if (!Settings.AppRated)
                        {
                            await NavigationServices.OpenPopupPage(new AppRatingPopup());
                        }
                    }
                }
                else
                {
                    if (!Settings.AppRated)
                    {
                        await NavigationServices.OpenPopupPage(new AppRatingPopup());
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        public void ToggleMasterPage()
        {
            IsPresented = !IsPresented;
        }

        public async Task ChangeMasterPage()
        {
            try
            {
                Master = new SideMenu();

                // With gestures off, the menu opens only when IsPresented is set in code, such as
                // through ToggleMasterPage.
                IsGestureEnabled = false;
                HomePage homePage = new HomePage();
                homePage.MasterPage = this;
                Detail = homePage;
                IsPresented = false;

                MasterBehavior = MasterBehavior.Popover;

                // IsPresented is cleared a second time after one second, closing the menu if it
                // was opened during that window.
                await Task.Delay(1000);
                IsPresented = false;
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        public void ChangePage(BaseMasterDetailPage detailPage, bool canToggle = true)
        {
            try
            {
                detailPage.MasterPage = this;
                Detail = detailPage;

                // Toggling flips IsPresented, so a call made while the menu is open closes it, and
                // a call made while it is closed opens it.
                if (canToggle)
                {
                    ToggleMasterPage();
                }
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }
    }
}
