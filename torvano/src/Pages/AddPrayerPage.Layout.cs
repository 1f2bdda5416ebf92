/*
 * Builds the page's view tree in code: a navigation header row above a scrolling stack of two
 * bound cards and a save button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FormsEssentials.Pages;

using torvano.AppResources;
using torvano.Views;

using FormsControls = FormsEssentials.Controls;

namespace torvano.Pages
{
    public partial class AddPrayerPage : BaseContentPage
    {
        private Grid gridLayout;
        private NavigationDetailsView navigationDetailsView;
        private StackLayout mainView;
        /// <summary>
        /// Hidden with transparent text, while a label in the same grid cells shows
        /// PrayerTimeString.
        /// </summary>
        private FormsControls.CustomTimePicker prayerTimePicker;

        private void InitializeComponent()
        {
            var roundedCornerViewStyle = new Style(typeof(FormsControls.RoundedCornerView));
            roundedCornerViewStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = FormsControls.RoundedCornerView.RoundedCornerRadiusProperty, Value = 20d });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = FormsControls.RoundedCornerView.FillColorProperty, Value = new DynamicResource("lightGray") });

            var lableStyle = new Style(typeof(FormsControls.Label));
            lableStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("themeDarkColor") });
            lableStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("Medium") });
            lableStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("FontSize16") });
            lableStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            lableStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });

            var entryStyle = new Style(typeof(FormsControls.CommanEntry));
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("black") });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = new DynamicResource("Medium") });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = new DynamicResource("FontSize16") });
            entryStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            entryStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            entryStyle.Setters.Add(new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("grayColor") });

            var resources = new ResourceDictionary();
            resources.Add("roundedCornerViewStyle", roundedCornerViewStyle);
            resources.Add("lableStyle", lableStyle);
            resources.Add("entryStyle", entryStyle);
            Resources = resources;

            // Page layout
            gridLayout = new Grid { RowSpacing = 0 };
            gridLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBg");
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = (double)Application.Current.Resources["NavigationAreaHeight"] });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            navigationDetailsView = new NavigationDetailsView { BackgroundColor = Color.Transparent };
            Grid.SetRow(navigationDetailsView, 0);
            navigationDetailsView.SetBinding(NavigationDetailsView.TitleTextProperty, new Binding { Source = LocalizationResources.addprayer });
            gridLayout.Children.Add(navigationDetailsView);

            var scrollView = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(scrollView, 1);

            mainView = new StackLayout { Margin = new Thickness(20) };

            // Prayer card
            var prayerCard = new FormsControls.RoundedCornerView
            {
                RoundedCornerRadius = 15,
                ShadowType = FormsControls.ShadowType.Bottom,
                HasShadow = true,
                ShadowRadius = 3f
            };
            prayerCard.SetDynamicResource(FormsControls.RoundedCornerView.ShadowColorProperty, "grayColor");
            prayerCard.SetDynamicResource(FormsControls.RoundedCornerView.FillColorProperty, "white");

            var prayerStack = new StackLayout
            {
                Spacing = 15,
                Margin = new Thickness(20),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var prayerLabel = new FormsControls.Label { Style = lableStyle };
            prayerLabel.SetBinding(Label.TextProperty, new Binding { Source = LocalizationResources.prayer });
            prayerStack.Children.Add(prayerLabel);

            var prayerTypeView = new FormsControls.RoundedCornerView { Style = roundedCornerViewStyle };
            var prayerTypeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            prayerTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            prayerTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34) });
            var prayerTap = new TapGestureRecognizer();
            prayerTap.Tapped += Prayer_Tapped;
            prayerTypeGrid.GestureRecognizers.Add(prayerTap);

            var prayerTypeArrow = new FormsControls.Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "ic_down"
            };
            Grid.SetColumn(prayerTypeArrow, 1);
            prayerTypeArrow.SetDynamicResource(FormsControls.Image.TintColorProperty, "themeDarkColor");
            AutomationProperties.SetIsInAccessibleTree(prayerTypeArrow, true);
            prayerTypeArrow.SetBinding(AutomationProperties.NameProperty, new Binding { Source = LocalizationResources.selectPrayerType });
            prayerTypeGrid.Children.Add(prayerTypeArrow);

            var prayerTypeEntry = new FormsControls.CommanEntry
            {
                Margin = new Thickness(20, 0, 20, 0),
                IsEnabled = false
            };
            prayerTypeEntry.SetBinding(Entry.PlaceholderProperty, new Binding { Source = LocalizationResources.selectPrayerType });
            prayerTypeEntry.Style = entryStyle;
            prayerTypeEntry.SetBinding(Entry.TextProperty, new Binding("Prayers"));
            prayerTypeGrid.Children.Add(prayerTypeEntry);

            prayerTypeView.Children.Add(prayerTypeGrid);
            prayerStack.Children.Add(prayerTypeView);

            var descriptionLabel = new FormsControls.Label { Style = lableStyle };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding { Source = LocalizationResources.prayerDescription });
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrayerDescription"));
            prayerStack.Children.Add(descriptionLabel);

            var descriptionView = new FormsControls.RoundedCornerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            descriptionView.SetDynamicResource(FormsControls.RoundedCornerView.FillColorProperty, "lightGray");
            descriptionView.RoundedCornerRadius = 20;
            descriptionView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrayerDescription"));

            var descriptionGrid = new Grid { Margin = new Thickness(20, 12, 20, 12) };

            var descriptionText = new FormsControls.Label();
            Grid.SetRow(descriptionText, 0);
            descriptionText.Style = entryStyle;
            descriptionText.SetDynamicResource(Label.TextColorProperty, "black");
            descriptionText.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            descriptionText.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            descriptionText.HorizontalOptions = LayoutOptions.FillAndExpand;
            descriptionText.VerticalOptions = LayoutOptions.FillAndExpand;
            descriptionText.HorizontalTextAlignment = TextAlignment.Start;
            descriptionText.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrayerNormal"));
            descriptionText.SetBinding(Label.TextProperty, new Binding("PrayerDescription"));
            descriptionGrid.Children.Add(descriptionText);

            var descriptionEntry = new FormsControls.CommanEntry();
            Grid.SetRow(descriptionEntry, 0);
            descriptionEntry.Style = entryStyle;
            descriptionEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrayerOther"));
            descriptionEntry.SetBinding(Entry.PlaceholderProperty, new Binding { Source = LocalizationResources.enterPrayerType });
            descriptionEntry.SetBinding(Entry.TextProperty, new Binding("PrayerDescription"));
            descriptionGrid.Children.Add(descriptionEntry);

            descriptionView.Children.Add(descriptionGrid);
            prayerStack.Children.Add(descriptionView);

            var alarmGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            alarmGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            alarmGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var alarmLabel = new FormsControls.Label();
            Grid.SetRow(alarmLabel, 0);
            Grid.SetColumn(alarmLabel, 0);
            alarmLabel.SetBinding(Label.TextProperty, new Binding { Source = LocalizationResources.alarmReminder });
            alarmLabel.SetDynamicResource(Label.TextColorProperty, "darkGraytextColor");
            alarmLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            alarmLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            alarmLabel.FontAttributes = FontAttributes.None;
            alarmLabel.HorizontalOptions = LayoutOptions.Start;
            alarmLabel.VerticalTextAlignment = TextAlignment.Center;
            alarmGrid.Children.Add(alarmLabel);

            var alarmSwitch = new Switch
            {
                HeightRequest = 48,
                WidthRequest = 48
            };
            Grid.SetRow(alarmSwitch, 0);
            Grid.SetColumn(alarmSwitch, 1);
            alarmSwitch.SetBinding(Switch.IsToggledProperty, new Binding("AlarmReminder"));
            alarmSwitch.SetDynamicResource(Switch.ThumbColorProperty, "white");
            alarmSwitch.SetDynamicResource(Switch.OnColorProperty, "themeDarkColor");
            alarmSwitch.VerticalOptions = LayoutOptions.Center;
            alarmGrid.Children.Add(alarmSwitch);

            prayerStack.Children.Add(alarmGrid);
            prayerCard.Children.Add(prayerStack);
            mainView.Children.Add(prayerCard);

            // Prayer time card
            var timeCard = new FormsControls.RoundedCornerView
            {
                RoundedCornerRadius = 15,
                ShadowType = FormsControls.ShadowType.Bottom
            };
            timeCard.SetDynamicResource(FormsControls.RoundedCornerView.ShadowColorProperty, "grayColor");
            timeCard.SetDynamicResource(FormsControls.RoundedCornerView.FillColorProperty, "white");
            timeCard.HasShadow = true;
            timeCard.ShadowRadius = 3f;
            timeCard.Margin = new Thickness(0, 20, 0, 20);

            var timeStack = new StackLayout
            {
                Spacing = 15,
                Margin = new Thickness(20),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var timeLabel = new FormsControls.Label { Style = lableStyle };
            timeLabel.SetBinding(Label.TextProperty, new Binding { Source = LocalizationResources.prayertime });
            timeStack.Children.Add(timeLabel);

            var timeView = new FormsControls.RoundedCornerView { Style = roundedCornerViewStyle };
            var timeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34) });
            var timeTap = new TapGestureRecognizer();
            timeTap.Tapped += TapGestureRecognizer_Tapped;
            timeGrid.GestureRecognizers.Add(timeTap);

            var timeArrow = new FormsControls.Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(timeArrow, 1);
            timeArrow.SetDynamicResource(FormsControls.Image.TintColorProperty, "themeDarkColor");
            timeArrow.Source = "ic_down";
            AutomationProperties.SetIsInAccessibleTree(timeArrow, false);
            timeGrid.Children.Add(timeArrow);

            var timeText = new FormsControls.Label { Margin = new Thickness(20, 0) };
            Grid.SetColumn(timeText, 0);
            Grid.SetColumnSpan(timeText, 2);
            timeText.SetBinding(Label.TextProperty, new Binding("PrayerTimeString"));
            timeText.SetDynamicResource(Label.TextColorProperty, "black");
            timeText.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            timeText.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            timeText.HorizontalOptions = LayoutOptions.Start;
            timeText.VerticalTextAlignment = TextAlignment.Center;
            timeGrid.Children.Add(timeText);

            prayerTimePicker = new FormsControls.CustomTimePicker
            {
                Margin = new Thickness(20, 0),
                TextColor = Color.Transparent
            };
            Grid.SetColumn(prayerTimePicker, 0);
            Grid.SetColumnSpan(prayerTimePicker, 2);
            prayerTimePicker.SetDynamicResource(TimePicker.FontSizeProperty, "FontSize16");
            prayerTimePicker.SetDynamicResource(TimePicker.FontFamilyProperty, "Medium");
            prayerTimePicker.BackgroundColor = Color.Transparent;
            prayerTimePicker.SetBinding(TimePicker.TimeProperty, new Binding("Prayertime"));
            prayerTimePicker.IsVisible = false;
            prayerTimePicker.SetDynamicResource(FormsControls.CustomTimePicker.PlaceholderColorProperty, "black");
            timeGrid.Children.Add(prayerTimePicker);

            timeView.Children.Add(timeGrid);
            timeStack.Children.Add(timeView);
            timeCard.Children.Add(timeStack);
            mainView.Children.Add(timeCard);

            // Save button
            var saveButton = new FormsControls.Button();
            saveButton.SetBinding(Button.TextProperty, new Binding { Source = LocalizationResources.save });
            saveButton.SetDynamicResource(Button.TextColorProperty, "white");
            saveButton.SetDynamicResource(Button.FontSizeProperty, "FontSize20");
            saveButton.SetDynamicResource(Button.FontFamilyProperty, "Heavy");
            saveButton.HeightRequest = 60;
            saveButton.WidthRequest = 200;
            saveButton.HorizontalOptions = LayoutOptions.Fill;
            saveButton.CornerRadius = 20;
            saveButton.FontAttributes = FontAttributes.Bold;
            saveButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeDarkColor");
            saveButton.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));
            saveButton.Margin = new Thickness(40, 20);
            mainView.Children.Add(saveButton);

            scrollView.Content = mainView;
            gridLayout.Children.Add(scrollView);

            Content = gridLayout;
        }
    }
}
