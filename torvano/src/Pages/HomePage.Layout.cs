/*
 * Builds the home page's view tree in code: a vertical gradient wraps a clipped frame whose
 * two-row grid puts a background image behind a header row, and the portrait and landscape layouts
 * share the lower row.
 */
using FormsEssentials.Controls;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Views;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = FormsEssentials.Controls.Image;
using Label = FormsEssentials.Controls.Label;

namespace torvano.Pages
{
    public partial class HomePage : BaseMasterDetailPage
    {
        private HomePage homePage;
        private Frame mainPageContent;
        private Grid gridLayout;
        private Image imgBg;
        private NavigationDetailsView navView;
        private StackLayout portraitView;
        private StackLayout headerView;
        private Grid nearestMosque;
        private Image imgMark;
        private Image imgQibla;
        /// <summary>
        /// Sits in the same grid row as the portrait scroll view, and this method sets neither
        /// one's visibility.
        /// </summary>
        private HomeLandscapeView landscapeView;

        private void InitializeComponent()
        {
            homePage = this;

            var gradientView = new GradientContentView();
            gradientView.SetBinding(GradientContentView.StartColorProperty, new Binding { Source = AppColorResources.sideMenuStartColor });
            gradientView.SetBinding(GradientContentView.EndColorProperty, new Binding { Source = AppColorResources.sideMenuEndColor });
            gradientView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);

            mainPageContent = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent
            };

            gridLayout = new Grid { RowSpacing = 0 };
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            imgBg = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "ic_homebg.jpg"
            };
            Grid.SetRowSpan(imgBg, 2);
            AutomationProperties.SetIsInAccessibleTree(imgBg, false);
            gridLayout.Children.Add(imgBg);

            navView = new NavigationDetailsView();
            Grid.SetRow(navView, 0);
            navView.SetValue(NavigationDetailsView.MenuImageProperty, "ic_menu");
            navView.SetValue(NavigationDetailsView.RightImageProperty, "ic_search");
            navView.SetValue(NavigationDetailsView.IsHeaderLogoVisibleProperty, true);
            gridLayout.Children.Add(navView);

            var portraitScroll = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(portraitScroll, 1);

            portraitView = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 20, 0, 0)
            };

            var cityLabel = new Label
            {
                Padding = new Thickness(0, -7),
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center
            };
            cityLabel.SetBinding(Label.TextProperty, "City");
            cityLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize28");
            cityLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            cityLabel.SetDynamicResource(Label.TextColorProperty, "black");
            var cityTap = new TapGestureRecognizer();
            cityTap.SetBinding(TapGestureRecognizer.CommandProperty, "CityCommand");
            cityLabel.GestureRecognizers.Add(cityTap);
            portraitView.Children.Add(cityLabel);

            var nextPrayerLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center
            };
            nextPrayerLabel.SetBinding(Label.TextProperty, "NextPrayerType");
            nextPrayerLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            nextPrayerLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            nextPrayerLabel.SetDynamicResource(Label.TextColorProperty, "black");
            portraitView.Children.Add(nextPrayerLabel);

            var timeLabel = new Label
            {
                Padding = new Thickness(0, -15, 0, -20),
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            timeLabel.SetBinding(Label.TextProperty, "Time");
            timeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize60");
            timeLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            timeLabel.SetDynamicResource(Label.TextColorProperty, "black");
            var timeTap = new TapGestureRecognizer();
            timeTap.SetBinding(TapGestureRecognizer.CommandProperty, "TimeCommand");
            timeLabel.GestureRecognizers.Add(timeTap);
            portraitView.Children.Add(timeLabel);

            var remainingTitleLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                Padding = new Thickness(0, -5),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            remainingTitleLabel.SetBinding(Label.TextProperty, new Binding { Source = LocalizationResources.remainingTime });
            remainingTitleLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
            remainingTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            remainingTitleLabel.SetDynamicResource(Label.TextColorProperty, "black");
            remainingTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleRemaingTime");
            portraitView.Children.Add(remainingTitleLabel);

            var remainingTimeLabel = new Label
            {
                Padding = new Thickness(0, -5),
                FontAttributes = FontAttributes.None,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            remainingTimeLabel.SetBinding(Label.TextProperty, "RemainingTime");
            remainingTimeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize22");
            remainingTimeLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            remainingTimeLabel.SetDynamicResource(Label.TextColorProperty, "black");
            remainingTimeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleRemaingTime");
            portraitView.Children.Add(remainingTimeLabel);

            headerView = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            nearestMosque = new Grid { HorizontalOptions = LayoutOptions.StartAndExpand };
            nearestMosque.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleMosque");
            nearestMosque.SetValue(BiDi.MarginProperty, new Thickness(20, 0, 0, 0));

            var mosqueCard = new RoundedCornerView
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.Transparent
            };
            mosqueCard.SetValue(RoundedCornerView.RoundedCornerRadiusProperty, 7d);
            mosqueCard.SetValue(RoundedCornerView.CornerSideProperty, CornerRadiusSide.All);
            mosqueCard.SetValue(RoundedCornerView.BorderColorProperty, Color.White);
            mosqueCard.SetValue(RoundedCornerView.BorderWidthProperty, 2);
            mosqueCard.SetBinding(RoundedCornerView.FillColorProperty, new Binding { Source = AppColorResources.blackOpacity60 });
            var mosqueTap = new TapGestureRecognizer();
            mosqueTap.SetBinding(TapGestureRecognizer.CommandProperty, "MosqueCommand");
            mosqueCard.GestureRecognizers.Add(mosqueTap);

            var mosqueInfo = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 0,
                Margin = new Thickness(0, 10, 0, 0)
            };

            var mosqueNameLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center
            };
            mosqueNameLabel.SetBinding(Label.TextProperty, "MosqueName");
            mosqueNameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize13");
            mosqueNameLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            mosqueNameLabel.SetDynamicResource(Label.TextColorProperty, "white");
            mosqueInfo.Children.Add(mosqueNameLabel);

            var mosqueDistanceLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center
            };
            mosqueDistanceLabel.SetBinding(Label.TextProperty, "MosqueDistance");
            mosqueDistanceLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            mosqueDistanceLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            mosqueDistanceLabel.SetDynamicResource(Label.TextColorProperty, "white");
            mosqueInfo.Children.Add(mosqueDistanceLabel);

            mosqueCard.Children.Add(mosqueInfo);
            nearestMosque.Children.Add(mosqueCard);

            imgMark = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_nearmosque",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            AutomationProperties.SetIsInAccessibleTree(imgMark, false);
            nearestMosque.Children.Add(imgMark);

            headerView.Children.Add(nearestMosque);

            imgQibla = new Image
            {
                HeightRequest = 48,
                WidthRequest = 48,
                Margin = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_group"
            };
            AutomationProperties.SetIsInAccessibleTree(imgQibla, true);
            AutomationProperties.SetName(imgQibla, "qibla direction");
            var qiblaTap = new TapGestureRecognizer();
            qiblaTap.SetBinding(TapGestureRecognizer.CommandProperty, "QiblaCommand");
            imgQibla.GestureRecognizers.Add(qiblaTap);
            headerView.Children.Add(imgQibla);

            portraitView.Children.Add(headerView);

            var detailsCard = new RoundedCornerView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Transparent
            };
            detailsCard.SetValue(RoundedCornerView.RoundedCornerRadiusProperty, 15d);
            detailsCard.SetValue(RoundedCornerView.CornerSideProperty, CornerRadiusSide.Top);
            detailsCard.SetBinding(RoundedCornerView.FillColorProperty, new Binding { Source = AppColorResources.blackOpacity60 });

            var detailsLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(15, 20, 15, 10)
            };

            var dateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var dayNameLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            dayNameLabel.SetBinding(Label.TextProperty, "Name");
            dayNameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            dayNameLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            dayNameLabel.SetDynamicResource(Label.TextColorProperty, "white");
            dateRow.Children.Add(dayNameLabel);

            var dateLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty, "Date");
            dateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            dateLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            dateLabel.SetDynamicResource(Label.TextColorProperty, "white");
            dateRow.Children.Add(dateLabel);

            detailsLayout.Children.Add(dateRow);

            var prayerScroll = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal
            };

            var prayerList = new BindableStackLayout();
            prayerList.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 7));
            prayerList.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            prayerList.SetBinding(BindableStackLayout.ItemsSourceProperty, "Prayers");
            prayerList.SetValue(StackLayout.SpacingProperty, 0d);
            prayerList.SetValue(BindableStackLayout.ItemDataTemplateProperty, LoadDataTemplate());
            prayerScroll.Content = prayerList;
            detailsLayout.Children.Add(prayerScroll);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(30, 10, 30, 0)
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
            detailsLayout.Children.Add(separator);

            var quoteLayout = new StackLayout { Spacing = 0 };
            var quoteTap = new TapGestureRecognizer();
            quoteTap.SetBinding(TapGestureRecognizer.CommandProperty, "QuoteCommand");
            quoteLayout.GestureRecognizers.Add(quoteTap);

            var quoteTitleLabel = new Label
            {
                Text = "",
                Margin = new Thickness(0, 10, 0, 0),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            quoteTitleLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            quoteTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            quoteTitleLabel.SetDynamicResource(Label.TextColorProperty, "white");
            quoteLayout.Children.Add(quoteTitleLabel);

            var quoteLabel = new Label
            {
                Margin = new Thickness(30, 0, 30, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 5
            };
            quoteLabel.SetBinding(Label.TextProperty, "QuoteOfDay");
            quoteLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
            quoteLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
            quoteLabel.SetDynamicResource(Label.TextColorProperty, "white");
            quoteLayout.Children.Add(quoteLabel);

            detailsLayout.Children.Add(quoteLayout);
            detailsCard.Children.Add(detailsLayout);
            portraitView.Children.Add(detailsCard);

            portraitScroll.Content = portraitView;
            gridLayout.Children.Add(portraitScroll);

            landscapeView = new HomeLandscapeView();
            Grid.SetRow(landscapeView, 1);
            landscapeView.SetBinding(HomeLandscapeView.ParentBindingContextProperty, new Binding { Source = homePage });
            gridLayout.Children.Add(landscapeView);

            mainPageContent.Content = gridLayout;
            gradientView.Content = mainPageContent;
            Content = gradientView;
        }
    }
}
