/*
 * Builds the page's layout in code: a navigation header row over a scrolling stack of cards whose
 * contents bind to view-model properties.
 */
using FormsEssentials.Pages;
using torvano.Views;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPrayerPage : BaseContentPage
    {
        private Grid gridLayout;
        private NavigationDetailsView navigationDetailsView;
        private TimePicker prayerTimePicker;
        private Stepper _stepper;
        /// <summary>
        /// Bound to the hidden stepper's Value, not to the view model, so it shows the stepper's
        /// value, which stays between 0 and 50.
        /// </summary>
        private Label durationLabel;

        private void InitializeComponent()
        {
            var roundedCornerViewStyle = new Style(typeof(FormsEssentials.Controls.RoundedCornerView));
            roundedCornerViewStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = FormsEssentials.Controls.RoundedCornerView.RoundedCornerRadiusProperty, Value = 20d });
            roundedCornerViewStyle.Setters.Add(new Setter { Property = FormsEssentials.Controls.RoundedCornerView.FillColorProperty, Value = new DynamicResource("lightGray") });

            Style CreateLabelStyle(string colorKey, string fontSizeKey)
            {
                var style = new Style(typeof(FormsEssentials.Controls.Label));
                style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource(colorKey) });
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("Medium") });
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource(fontSizeKey) });
                style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
                style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
                return style;
            }

            Resources = new ResourceDictionary
            {
                { "roundedCornerViewStyle", roundedCornerViewStyle },
                { "lableHeaderStyle", CreateLabelStyle("themeDarkColor", "FontSize16") },
                { "lableStyle", CreateLabelStyle("black", "FontSize18") }
            };

            FormsEssentials.Controls.RoundedCornerView CreateCard(View content)
            {
                var card = new FormsEssentials.Controls.RoundedCornerView();
                card.SetValue(FormsEssentials.Controls.RoundedCornerView.RoundedCornerRadiusProperty, 15d);
                card.SetValue(FormsEssentials.Controls.RoundedCornerView.ShadowTypeProperty, FormsEssentials.Controls.ShadowType.Bottom);
                card.SetDynamicResource(FormsEssentials.Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
                card.SetDynamicResource(FormsEssentials.Controls.RoundedCornerView.FillColorProperty, "white");
                card.SetValue(FormsEssentials.Controls.RoundedCornerView.HasShadowProperty, true);
                card.SetValue(FormsEssentials.Controls.RoundedCornerView.ShadowRadiusProperty, 3f);
                card.Children.Add(content);
                return card;
            }

            void ApplyValueLabelResources(Label label)
            {
                label.SetDynamicResource(Label.TextColorProperty, "black");
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
                label.SetDynamicResource(Label.FontFamilyProperty, "Medium");
                label.BackgroundColor = Color.Transparent;
                label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            }

            gridLayout = new Grid { RowSpacing = 0, StyleId = "gridLayout" };
            gridLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGrayBg");
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = (double)Application.Current.Resources["NavigationAreaHeight"] });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            navigationDetailsView = new NavigationDetailsView { StyleId = "navigationDetailsView" };
            Grid.SetRow(navigationDetailsView, 0);
            navigationDetailsView.SetBinding(NavigationDetailsView.TitleTextProperty, "Title");
            navigationDetailsView.BackgroundColor = Color.Transparent;
            gridLayout.Children.Add(navigationDetailsView);

            prayerTimePicker = new TimePicker { StyleId = "prayerTimePicker" };
            prayerTimePicker.SetBinding(TimePicker.TimeProperty, "ClaimTime");
            prayerTimePicker.IsVisible = false;
            gridLayout.Children.Add(prayerTimePicker);

            var scrollView = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(scrollView, 1);

            var contentLayout = new StackLayout { Spacing = 20d, Margin = new Thickness(20d) };

            // Prayer card with edit and delete actions
            var prayerGrid = new Grid { Padding = new Thickness(10d), ColumnSpacing = 10d, RowSpacing = 10d };
            prayerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            prayerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            prayerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            prayerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });

            var ikamaHeaderLabel = new FormsEssentials.Controls.Label
            {
                Style = (Style)Resources["lableHeaderStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(ikamaHeaderLabel, 0);
            Grid.SetColumn(ikamaHeaderLabel, 0);
            ikamaHeaderLabel.SetBinding(Label.TextProperty, new Binding(".", source: AppResources.LocalizationResources.prayerIkamaTimeNew));
            prayerGrid.Children.Add(ikamaHeaderLabel);

            var prayerTimeLabel = new FormsEssentials.Controls.Label { Style = (Style)Resources["lableStyle"] };
            Grid.SetRow(prayerTimeLabel, 1);
            Grid.SetColumn(prayerTimeLabel, 0);
            prayerTimeLabel.SetBinding(Label.TextProperty, "PrayerTime");
            prayerTimeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            prayerGrid.Children.Add(prayerTimeLabel);

            var editImage = new FormsEssentials.Controls.Image
            {
                IsVisible = false,
                HeightRequest = 20d,
                WidthRequest = 20d,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(editImage, 0);
            Grid.SetColumn(editImage, 1);
            editImage.SetBinding(Image.SourceProperty, "EditImage");
            AutomationProperties.SetIsInAccessibleTree(editImage, true);
            editImage.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: AppResources.LocalizationResources.edit));
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditCommand");
            editImage.GestureRecognizers.Add(editTap);
            prayerGrid.Children.Add(editImage);

            var deleteImage = new FormsEssentials.Controls.Image
            {
                IsVisible = false,
                HeightRequest = 30d,
                WidthRequest = 30d
            };
            Grid.SetRow(deleteImage, 1);
            Grid.SetColumn(deleteImage, 1);
            deleteImage.SetDynamicResource(FormsEssentials.Controls.Image.TintColorProperty, "grayColor");
            deleteImage.Source = "ic_cancel_torreria";
            AutomationProperties.SetIsInAccessibleTree(deleteImage, true);
            deleteImage.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: AppResources.LocalizationResources.remove));
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteCommand");
            deleteImage.GestureRecognizers.Add(deleteTap);
            prayerGrid.Children.Add(deleteImage);

            var prayerCard = CreateCard(prayerGrid);
            prayerCard.SetBinding(VisualElement.IsVisibleProperty, "IsVisiblePrayer");
            contentLayout.Children.Add(prayerCard);

            // Delay in minutes
            var durationLayout = new StackLayout
            {
                Spacing = 15d,
                Margin = new Thickness(20d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var durationHeaderLabel = new FormsEssentials.Controls.Label { Style = (Style)Resources["lableHeaderStyle"] };
            durationHeaderLabel.SetBinding(Label.TextProperty, new Binding(".", source: AppResources.LocalizationResources.prayerIkamaTimeNew));
            durationLayout.Children.Add(durationHeaderLabel);

            var durationGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10d, 10d, 10d, 0d)
            };
            durationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            durationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            durationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            _stepper = new Stepper
            {
                StyleId = "_stepper",
                IsVisible = false,
                Maximum = 50d,
                Increment = 1d
            };
            Grid.SetColumn(_stepper, 0);
            _stepper.SetBinding(Stepper.ValueProperty, "DurationMinutes");
            _stepper.HorizontalOptions = LayoutOptions.Center;
            durationGrid.Children.Add(_stepper);

            durationLabel = new Label { StyleId = "durationLabel", BindingContext = _stepper };
            durationLabel.SetBinding(Label.TextProperty, "Value");
            Grid.SetColumn(durationLabel, 1);
            ApplyValueLabelResources(durationLabel);
            durationGrid.Children.Add(durationLabel);

            var minutesLabel = new Label();
            minutesLabel.SetBinding(Label.TextProperty, new Binding(".", source: AppResources.LocalizationResources.Minutes));
            Grid.SetColumn(minutesLabel, 2);
            ApplyValueLabelResources(minutesLabel);
            durationGrid.Children.Add(minutesLabel);

            var durationBox = new FormsEssentials.Controls.RoundedCornerView { Style = (Style)Resources["roundedCornerViewStyle"] };
            durationBox.Children.Add(durationGrid);
            durationLayout.Children.Add(durationBox);

            var durationCard = CreateCard(durationLayout);
            durationCard.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleTimePicker");
            contentLayout.Children.Add(durationCard);

            // Call to prayer time
            var adanLayout = new StackLayout { Padding = new Thickness(15d), Spacing = 0d };

            var adanHeaderLabel = new FormsEssentials.Controls.Label
            {
                Style = (Style)Resources["lableHeaderStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            adanHeaderLabel.SetBinding(Label.TextProperty, new Binding(".", source: AppResources.LocalizationResources.prayertime));
            adanLayout.Children.Add(adanHeaderLabel);

            var adanTimeLabel = new FormsEssentials.Controls.Label
            {
                Style = (Style)Resources["lableStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            adanTimeLabel.SetBinding(Label.TextProperty, "AdanTime");
            adanLayout.Children.Add(adanTimeLabel);

            contentLayout.Children.Add(CreateCard(adanLayout));

            // Related entries
            var listLayout = new FormsEssentials.Controls.BindableStackLayout { Margin = new Thickness(20d) };
            listLayout.SetBinding(FormsEssentials.Controls.BindableStackLayout.ItemsSourceProperty, "ListData");

            var listCard = CreateCard(listLayout);

            listLayout.SetValue(FormsEssentials.Controls.BindableStackLayout.ItemDataTemplateProperty, CreateAdhanItemTemplate());

            contentLayout.Children.Add(listCard);

            scrollView.Content = contentLayout;
            gridLayout.Children.Add(scrollView);

            Content = gridLayout;
        }
    }
}
