/*
 * Code-behind for the landscape home view. It fills the prayer list from a template, shows the
 * floating menu overlay only on iOS phones, and opens pages in response to taps. Every handler
 * reaches the hosting HomePage through ParentBindingContext and reads its HomeViewModel.
 * AnimateFloatingButton flips the view model's IsOpenFloatingItem and then shows or hides nine
 * shortcut buttons to match. Hadle_Tapped_Menu picks a page by the tapped layout's ClassId, swaps
 * the detail page through MainMasterPage, and then marks the matching side-menu entry as selected.
 */
using System;
using System.Linq;
using FormsEssentials;
using Torreria.Models.Home;
using torvano.Helpers;
using torvano.Pages;
using torvano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    public partial class HomeLandscapeView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:torvano.Views.HomeLandscapeView"/> class.
        /// </summary>
        public HomeLandscapeView()
        {
            InitializeComponent();
            // Sets BindableStackLayout's attached item template on prayerList, so each item is
            // rendered with the template that CreatePrayerTimeTemplate builds.
            prayerList.SetValue(FormsEssentials.Controls.BindableStackLayout.ItemDataTemplateProperty, CreatePrayerTimeTemplate());

            CommonUtils.AnalyticsSetCurrentScreen(torvano.AppResources.LocalizationResources.home,
                                                  this.GetType().Name);

            // These two flags are exact complements. An iOS phone gets mainView, which holds the
            // floating menu, and every other platform or idiom gets imgBack instead.
            mainView.IsVisible = Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone;
            imgBack.IsVisible = !(Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone);
        }

        /// <summary>
        /// The parent binding context property.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
        BindableProperty.Create(nameof(ParentBindingContext),
                                typeof(object),
                                typeof(ContentView),
                                default(object),
                                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the parent binding context.
        /// </summary>
        /// <value>The parent binding context.</value>
        public object ParentBindingContext
        {
            set
            {
                // This goes through the bindable property declared above, which defaults to null
                // and binds TwoWay. The handlers below expect the value to be a HomePage.
                SetValue(ParentBindingContextProperty, value);
            }
            get
            {
                return GetValue(ParentBindingContextProperty);
            }
        }

        /// <summary>
        /// Raises the prayer tile tapped event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        async void PrayerTile_Tapped(object sender, EventArgs e)
        {
            try
            {
                // If the bound value is not a HomePage, homePage is null and the next line throws.
                // The catch below logs that exception and no page opens.
                var homePage = ParentBindingContext as HomePage;
                // ToList hands PrayerPage a snapshot of the current Prayers. Later changes to the
                // view model's collection do not reach the opened page.
                await NavigationServices.OpenPage(
                    new PrayerPage(
                        (homePage.BindingContext as HomeViewModel).Prayers.ToList())
                    , true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Raises the menu clicked event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void btnMenu_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Climbs exactly four Parent levels from this view. If that ancestor is not a
                // BaseMasterDetailPage, the result is null and nothing toggles. If any level in
                // between is null, the exception is logged.
                var parentPage = (this.Parent.Parent.Parent.Parent as BaseMasterDetailPage);

                if (parentPage?.MasterPage != null)
                    parentPage?.MasterPage.ToggleMasterPage();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Plusicon_s the clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void plusIcon_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The plus button acts as a toggle: each click opens or closes the menu, depending
                // on the view model flag.
                AnimateFloatingButton();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handles the tapped background.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Arguments.</param>
        void Handle_Tapped_Background(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Animates the floating button.
        /// </summary>
        void AnimateFloatingButton()
        {
            try
            {
                var homePage = ParentBindingContext as HomePage;
                var homeViewModel = (homePage.BindingContext as HomeViewModel);
                // The flag is inverted before anything else runs, so every step below reads the
                // new state.
                homeViewModel.IsOpenFloatingItem = !homeViewModel.IsOpenFloatingItem;

                // All nine buttons follow the new flag at once. When closing, they are hidden
                // before the slide-back animation below runs.
                btnTORRERIA.IsVisible = btnSetting.IsVisible = btnQuote.IsVisible = btnCalendar.IsVisible = btnReligious.IsVisible = btnChat.IsVisible = btnNotification.IsVisible = btnMajid.IsVisible = btnHome.IsVisible = homeViewModel.IsOpenFloatingItem;

                if (homeViewModel.IsOpenFloatingItem)
                {
                    // While the menu is open, mainView fills the screen with a semi-transparent
                    // black backdrop behind the buttons.
                    mainView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    mainView.VerticalOptions = LayoutOptions.FillAndExpand;
                    mainView.BackgroundColor = Color.FromHex("#CC000000");

                    // 720 is larger than the largest button offset, 630, so the layout is tall
                    // enough to hold the fully spread stack.
                    floatingLayout.HeightRequest = 720;

                    // Turns the plus icon into its close look. The accessibility name changes to
                    // match, so screen readers announce "close".
                    btnPlus.Rotation = 228;
                    btnPlus.SetValue(AutomationProperties.NameProperty, AppResources.LocalizationResources.close);

                    var animation = new Animation();
                    // Each child animation runs over the whole 0 to 1 span, so all nine buttons
                    // move together. Offsets grow upward: Home −80, then −140, then steps of 70 up
                    // to Setting at −630.
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnHome.TranslationY = d;
                    }, 0, -80, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnMajid.TranslationY = d;
                    }, 0, -140, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnNotification.TranslationY = d;
                    }, 0, -210, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnChat.TranslationY = d;
                    }, 0, -280, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnReligious.TranslationY = d;
                    }, 0, -350, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnCalendar.TranslationY = d;
                    }, 0, -420, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnQuote.TranslationY = d;
                    }, 0, -490, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnTORRERIA.TranslationY = d;
                    }, 0, -560, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnSetting.TranslationY = d;
                    }, 0, -630, Easing.BounceIn));
                    // Runs over 100 ms with 16 ms ticks and is owned by floatingLayout. Opening
                    // and closing both use the name "Item1", so a new commit on the same owner
                    // replaces one that is still running.
                    animation.Commit(floatingLayout, "Item1", 16, 100);
                    // Queued to the main thread and not awaited. It runs after this handler
                    // returns and scrolls with no animation so that btnHome sits at the end of the
                    // view.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        scrollView.ScrollToAsync(btnHome, ScrollToPosition.End, false);
                    });
                }
                else
                {
                    // Reverses the open state: mainView shrinks back to the bottom-start corner,
                    // the backdrop goes transparent, and the layout height falls back to 100.
                    mainView.HorizontalOptions = LayoutOptions.Start;
                    mainView.VerticalOptions = LayoutOptions.End;
                    btnPlus.Rotation = 0;
                    btnPlus.SetValue(AutomationProperties.NameProperty, AppResources.LocalizationResources.menu);
                    mainView.BackgroundColor = Color.Transparent;
                    floatingLayout.HeightRequest = 100;
                    var animation = new Animation();
                    // Runs each offset from its open value back to 0. The buttons are already
                    // hidden, so this mainly resets them for the next opening.
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnHome.TranslationY = d;
                    }, -80, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnMajid.TranslationY = d;
                    }, -140, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnNotification.TranslationY = d;
                    }, -210, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnChat.TranslationY = d;
                    }, -280, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnReligious.TranslationY = d;
                    }, -350, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnCalendar.TranslationY = d;
                    }, -420, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnQuote.TranslationY = d;
                    }, -490, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnTORRERIA.TranslationY = d;
                    }, -560, 0, Easing.BounceIn));
                    animation.Add(0, 1, new Animation((d) =>
                    {
                        btnSetting.TranslationY = d;
                    }, -630, 0, Easing.BounceIn));
                    animation.Commit(floatingLayout, "Item1", 16, 100);

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Raises the image button clicked event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void ImageButton_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Taps the gesture recognizer_ tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hadles the menu item selection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Arguments.</param>
        void Hadle_Tapped_Menu(object sender, EventArgs e)
        {
            try
            {
                // Each menu entry is a StackLayout whose ClassId holds a localized title. That
                // title is matched against the resource strings, and the first match wins.
                var homePage = ParentBindingContext as HomePage;
                var homeViewModel = (homePage.BindingContext as HomeViewModel);
                var _masterPage = (homePage.MasterPage as MainMasterPage);

                var title = (sender as StackLayout).ClassId;


                // Home does not navigate. It only closes the overlay, and only if it is open.
                // Calling AnimateFloatingButton when the menu is closed would open it instead.
                if (title.Equals(AppResources.LocalizationResources.home))
                {
                    if (homeViewModel.IsOpenFloatingItem)
                    {
                        AnimateFloatingButton();
                    }
                }
                else if (title.Equals(AppResources.LocalizationResources.mosques))
                {
                    // Each page entry follows the same two steps: replace the detail page through
                    // MainMasterPage, then toggle the master pane. For example, a ClassId equal to
                    // the quotes string opens QuotesPage.
                    _masterPage.ChangePage(new NearestMasjedPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.notification))
                {
                    // NotificationPage is built with null and an empty string.
                    _masterPage.ChangePage(new NotificationPage(null, ""), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.chat))
                {
                    _masterPage.ChangePage(new ChatPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.religiousHolidaysEvents))
                {
                    _masterPage.ChangePage(new ReligiousHolidaysEventsPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.islamiccalendar))
                {
                    _masterPage.ChangePage(new IslamicCalendarMenuPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.quotes))
                {
                    _masterPage.ChangePage(new QuotesPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.torreRia))
                {
                    _masterPage.ChangePage(new InfoPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                else if (title.Equals(AppResources.LocalizationResources.settings))
                {
                    _masterPage.ChangePage(new SettingsPage(), true);
                    _masterPage.ToggleMasterPage();
                }
                // This runs for every title, including home and titles that match no branch. A
                // title that matches nothing simply clears the selection on every side-menu entry.
                // If ClassId is null, the Equals calls above throw and the exception is logged.
                UpdateSideMenuData(_masterPage, title);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Updates the side menu data.
        /// </summary>
        /// <param name="_masterPage">Master page.</param>
        /// <param name="title">Title.</param>
        void UpdateSideMenuData(MainMasterPage _masterPage, string title)
        {
            try
            {
                // The side menu is updated only when the master pane is a SideMenu. For any other
                // master type this method does nothing.
                if (_masterPage.Master is SideMenu)
                {
                    var sideMenu = (_masterPage.Master as SideMenu);
                    var data = sideMenu.viewModel.SideMenuData;
                    foreach (var i in data)
                    {
                        // Exactly the entries whose Title equals the tapped title become selected,
                        // and all others are cleared. If two entries share a title, both are
                        // selected.
                        i.IsSelected = i.Title.Equals(title);
                    }
                    // Wraps the same item objects in a new ObservableCollection, so SideMenuData's
                    // setter receives a different collection instance even though the items have
                    // not changed.
                    sideMenu.viewModel.SideMenuData = new System.Collections.ObjectModel.ObservableCollection<ViewModels.SideMenuModel>(data);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
