/*
 * Builds a two-column landscape layout in code: a bound calendar card beside prayer times and
 * tappable event and quote cards.
 */
using DLToolkit.Forms.Controls;
using torvano.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Plugin.Calendar.Controls;
using Controls = FormsEssentials.Controls;

namespace torvano.Views {
    [XamlFilePath("Views/IslamicCalendarLandscapeView.xaml")]
    public partial class IslamicCalendarLandscapeView : ContentView {

        /// <summary>
        /// Holds the three-column prayer list, also registered by name as "listView".
        /// </summary>
        private FlowListView listView;

        private void InitializeComponent() {
            var scrollView = new ScrollView();
            var grid = new Grid();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            var daysTitleLabelStyle = new Style(typeof(Label));
            daysTitleLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            daysTitleLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Add("daysTitleLabelStyle", daysTitleLabelStyle);
            Resources = resourceDictionary;

            scrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            grid.Padding = new Thickness(35, 0);
            grid.ColumnSpacing = 20;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            // Calendar column
            var calendarCard = new Controls.RoundedCornerView();
            Grid.SetColumn(calendarCard, 0);
            calendarCard.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 10d);
            calendarCard.SetDynamicResource(Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
            calendarCard.SetDynamicResource(Controls.RoundedCornerView.FillColorProperty, "white");
            calendarCard.SetValue(Controls.RoundedCornerView.HasShadowProperty, true);
            calendarCard.VerticalOptions = LayoutOptions.Start;
            calendarCard.SetValue(Controls.RoundedCornerView.ShadowRadiusProperty, 1f);

            var calendar = new Calendar();
            calendar.Padding = new Thickness(10, 0);
            calendar.SetValue(Calendar.AnimateCalendarProperty, false);
            calendar.HeightRequest = 390;
            calendar.SetBinding(Calendar.CultureProperty, "CultureInfo");
            calendar.SetValue(Calendar.DayViewCornerRadiusProperty, 20f);
            calendar.SetValue(Calendar.DayViewSizeProperty, 40d);
            calendar.SetDynamicResource(Calendar.DaysTitleColorProperty, "grayTextColor");
            calendar.SetValue(Calendar.DaysTitleHeightProperty, 40d);
            calendar.DaysTitleLabelStyle = daysTitleLabelStyle;
            calendar.SetDynamicResource(Calendar.DeselectedDayTextColorProperty, "black");
            calendar.HorizontalOptions = LayoutOptions.FillAndExpand;
            calendar.SetDynamicResource(Calendar.MonthLabelColorProperty, "grayTextColor");
            calendar.SetDynamicResource(Calendar.OtherMonthDayColorProperty, "grayTextColor");
            calendar.SetBinding(Calendar.SelectedDateProperty, "SelectedDate");
            calendar.SetValue(Calendar.SelectedDateTextFormatProperty, "ddd, dd MMM yyyy");
            calendar.SetDynamicResource(Calendar.SelectedDayBackgroundColorProperty, "skyBlue");
            calendar.SetDynamicResource(Calendar.SelectedDayTextColorProperty, "white");
            calendar.SetValue(Calendar.SwipeToChangeMonthEnabledProperty, false);
            calendar.SetValue(Calendar.SwipeUpToHideEnabledProperty, false);
            calendar.SetValue(Calendar.TodayFillColorProperty, Color.Silver);
            calendar.SetValue(Calendar.TodayOutlineColorProperty, Color.Transparent);
            calendar.VerticalOptions = LayoutOptions.FillAndExpand;

            calendar.SetValue(Calendar.HeaderSectionTemplateProperty, CreateMonthHeaderTemplate());

            calendarCard.Children.Add(calendar);
            grid.Children.Add(calendarCard);

            // Prayers, events and quotes column
            var sidePanel = new StackLayout();
            Grid.SetColumn(sidePanel, 1);
            sidePanel.Spacing = 5;

            var prayerIcon = new Controls.Image();
            prayerIcon.HeightRequest = 40;
            prayerIcon.WidthRequest = 40;
            prayerIcon.Source = ImageSource.FromFile("ic_prayer_day");
            prayerIcon.HorizontalOptions = LayoutOptions.Center;
            AutomationProperties.SetIsInAccessibleTree(prayerIcon, true);
            prayerIcon.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.prayersoftheday));
            sidePanel.Children.Add(prayerIcon);

            var prayersHeader = new StackLayout { Spacing = 10, HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal };
            var prayersLeftLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            prayersLeftLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            prayersHeader.Children.Add(prayersLeftLine);
            var prayersTitle = new Controls.Label();
            prayersTitle.SetDynamicResource(Label.TextColorProperty, "darkGray");
            prayersTitle.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            prayersTitle.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            prayersTitle.FontAttributes = FontAttributes.Bold;
            prayersTitle.SetBinding(Label.TextProperty, new Binding(".", source: LocalizationResources.prayersoftheday));
            prayersTitle.HorizontalTextAlignment = TextAlignment.Center;
            prayersTitle.VerticalTextAlignment = TextAlignment.Center;
            prayersHeader.Children.Add(prayersTitle);
            var prayersRightLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            prayersRightLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            prayersHeader.Children.Add(prayersRightLine);
            sidePanel.Children.Add(prayersHeader);

            var prayersList = new FlowListView();
            nameScope.RegisterName("listView", prayersList);
            if (prayersList.StyleId == null) {
                prayersList.StyleId = "listView";
            }
            listView = prayersList;
            prayersList.SetValue(FlowListView.FlowColumnCountProperty, new int?(3));
            prayersList.Margin = new Thickness(0, 20, 0, 0);
            prayersList.HeightRequest = 320;
            prayersList.SeparatorVisibility = SeparatorVisibility.Default;
            prayersList.HasUnevenRows = true;
            prayersList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            prayersList.BackgroundColor = Color.Transparent;
            prayersList.SetBinding(FlowListView.FlowItemsSourceProperty, "PrayerData");
            prayersList.FlowItemTapped += listView_FlowItemTapped;

            prayersList.SetValue(FlowListView.FlowColumnTemplateProperty, PrayerTimeTemplate);
            sidePanel.Children.Add(prayersList);

            var eventsHeader = new StackLayout { Spacing = 10, HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal };
            var eventsLeftLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            eventsLeftLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            eventsHeader.Children.Add(eventsLeftLine);
            var eventsTitle = new Controls.Label();
            eventsTitle.SetDynamicResource(Label.TextColorProperty, "darkGray");
            eventsTitle.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            eventsTitle.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            eventsTitle.FontAttributes = FontAttributes.Bold;
            eventsTitle.SetBinding(Label.TextProperty, new Binding(".", source: LocalizationResources.religiousHolidaysEvents));
            eventsTitle.HorizontalTextAlignment = TextAlignment.Center;
            eventsTitle.VerticalTextAlignment = TextAlignment.Center;
            eventsHeader.Children.Add(eventsTitle);
            var eventsRightLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            eventsRightLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            eventsHeader.Children.Add(eventsRightLine);
            sidePanel.Children.Add(eventsHeader);

            var eventsCard = new Controls.RoundedCornerView();
            eventsCard.Padding = new Thickness(0);
            eventsCard.Margin = new Thickness(0, 10, 0, 15);
            eventsCard.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 15d);
            eventsCard.SetValue(Controls.RoundedCornerView.ShadowTypeProperty, Controls.ShadowType.Rounded);
            eventsCard.SetDynamicResource(Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
            eventsCard.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
            eventsCard.SetValue(Controls.RoundedCornerView.HasShadowProperty, true);
            eventsCard.SetValue(Controls.RoundedCornerView.ShadowRadiusProperty, 2f);
            var eventsTap = new TapGestureRecognizer();
            eventsTap.Tapped += Events_Tapped;
            eventsCard.GestureRecognizers.Add(eventsTap);
            var eventsFrame = new Controls.CustomFrame();
            eventsFrame.CornerRadius = 15;
            eventsFrame.IsClippedToBounds = true;
            eventsFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
            eventsFrame.HasShadow = false;
            var eventsContent = new StackLayout { Spacing = 0 };
            var eventTitle = new Controls.Label();
            eventTitle.Margin = new Thickness(20, 30);
            eventTitle.SetBinding(Label.TextProperty, "EventData[0].Title");
            eventTitle.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
            eventTitle.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            eventTitle.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            eventTitle.FontAttributes = FontAttributes.Bold;
            eventTitle.VerticalTextAlignment = TextAlignment.Center;
            eventTitle.HorizontalTextAlignment = TextAlignment.Center;
            eventTitle.HorizontalOptions = LayoutOptions.Center;
            eventsContent.Children.Add(eventTitle);
            eventsFrame.Content = eventsContent;
            eventsCard.Children.Add(eventsFrame);
            sidePanel.Children.Add(eventsCard);

            var quotesHeader = new StackLayout { Margin = new Thickness(0, 0, 0, 0), Spacing = 10, HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal };
            var quotesLeftLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            quotesLeftLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            quotesHeader.Children.Add(quotesLeftLine);
            var quotesTitle = new Controls.Label();
            quotesTitle.SetDynamicResource(Label.TextColorProperty, "darkGray");
            quotesTitle.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            quotesTitle.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            quotesTitle.FontAttributes = FontAttributes.Bold;
            quotesTitle.SetBinding(Label.TextProperty, new Binding(".", source: LocalizationResources.qupteoftheday));
            quotesTitle.HorizontalTextAlignment = TextAlignment.Center;
            quotesTitle.VerticalTextAlignment = TextAlignment.Center;
            quotesHeader.Children.Add(quotesTitle);
            var quotesRightLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
            quotesRightLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBorder");
            quotesHeader.Children.Add(quotesRightLine);
            sidePanel.Children.Add(quotesHeader);

            var quotesCard = new Controls.RoundedCornerView();
            quotesCard.Padding = new Thickness(0);
            quotesCard.Margin = new Thickness(0, 10, 0, 15);
            quotesCard.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 15d);
            quotesCard.SetValue(Controls.RoundedCornerView.ShadowTypeProperty, Controls.ShadowType.Rounded);
            quotesCard.SetDynamicResource(Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
            quotesCard.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
            quotesCard.SetValue(Controls.RoundedCornerView.HasShadowProperty, true);
            quotesCard.SetValue(Controls.RoundedCornerView.ShadowRadiusProperty, 2f);
            var quotesTap = new TapGestureRecognizer();
            quotesTap.Tapped += Quotes_Tapped;
            quotesCard.GestureRecognizers.Add(quotesTap);
            var quotesFrame = new Controls.CustomFrame();
            quotesFrame.CornerRadius = 15;
            quotesFrame.IsClippedToBounds = true;
            quotesFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
            quotesFrame.HasShadow = false;
            var quotesContent = new StackLayout { Spacing = 0 };
            var quoteTitle = new Controls.Label();
            quoteTitle.Margin = new Thickness(20, 30);
            quoteTitle.SetBinding(Label.TextProperty, "QuotesData[0].DisplayTitle");
            quoteTitle.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
            quoteTitle.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            quoteTitle.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            quoteTitle.FontAttributes = FontAttributes.Bold;
            quoteTitle.VerticalTextAlignment = TextAlignment.Center;
            quoteTitle.HorizontalTextAlignment = TextAlignment.Center;
            quoteTitle.HorizontalOptions = LayoutOptions.Center;
            quotesContent.Children.Add(quoteTitle);
            quotesFrame.Content = quotesContent;
            quotesCard.Children.Add(quotesFrame);
            sidePanel.Children.Add(quotesCard);

            grid.Children.Add(sidePanel);
            scrollView.Content = grid;
            Content = scrollView;
        }
    }
}
