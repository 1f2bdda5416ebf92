/*
 * Builds the filter popup's layout in code: a rounded card with a title and close icon, a distance
 * slider row, five filter options and a save button. Many displayed values are bound by property
 * name to the page's BindingContext, including the slider value, the km labels, and each option's
 * colors, image and command, so that context must expose those names. Fixed text comes from
 * localized resources, and colors and fonts come from dynamic resources. Taps on the close icon,
 * slider changes and save clicks go to handlers defined elsewhere in the class.
 */
using torvano.AppResources;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Controls = FormsEssentials.Controls;

namespace torvano.Popups
{
    public partial class MasjidFilterPopup : PopupPage
    {
        /// <summary>
        /// Range is 0.1 to 2, and its value is bound to SliderValue.
        /// </summary>
        private Controls.CustomSlider slider;
        private Controls.Label lblMaximumKM;
        private MasjidFilterPopup masjidFilterPopup;

        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = new Color(0, 0, 0, 0.14901961386203766);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 0.5,
                ScaleOut = 0.5,
                DurationIn = 150,
                DurationOut = 150,
                EasingIn = Easing.SinIn,
                EasingOut = Easing.SinIn
            };

            // Header with title and close button
            var titleLabel = new Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(35, 0, 0, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", source: LocalizationResources.findmosque));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "black");
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize24");
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

            var cancelImage = new Controls.Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Source = "ic_cancel",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 5, 10, 0)
            };
            cancelImage.SetValue(Controls.Image.IsTransformProperty, false);
            cancelImage.SetDynamicResource(Controls.Image.TintColorProperty, "themeDarkColor");
            AutomationProperties.SetIsInAccessibleTree(cancelImage, true);
            cancelImage.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.cancel));
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += ImageButton_Clicked;
            cancelImage.GestureRecognizers.Add(cancelTap);

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0),
                Children = { titleLabel, cancelImage }
            };

            // Distance selection
            var distanceImage = new Controls.Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "ic_distance",
                BackgroundColor = Color.Transparent
            };
            distanceImage.SetValue(Controls.Image.IsTransformProperty, false);
            distanceImage.SetDynamicResource(Controls.Image.TintColorProperty, "themeDarkColor");
            AutomationProperties.SetIsInAccessibleTree(distanceImage, true);
            distanceImage.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.closestMosque));

            var distanceLabel = new Controls.Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            distanceLabel.SetBinding(Label.TextProperty, new Binding(".", source: LocalizationResources.closestMosque));
            distanceLabel.SetDynamicResource(Label.TextColorProperty, "black");
            distanceLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
            distanceLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");

            var minimumLabel = new Controls.Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            minimumLabel.SetBinding(Label.TextProperty, "MinimumKM");
            minimumLabel.SetDynamicResource(Label.TextColorProperty, "black");
            minimumLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            minimumLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");

            slider = new Controls.CustomSlider
            {
                Minimum = 0.1,
                Maximum = 2
            };
            slider.SetDynamicResource(Controls.CustomSlider.MinColorProperty, "themeDarkColor");
            slider.SetDynamicResource(Controls.CustomSlider.MaxColorProperty, "lightGray");
            slider.SetDynamicResource(Slider.ThumbColorProperty, "black");
            slider.SetBinding(Slider.ValueProperty, "SliderValue");
            slider.ValueChanged += CustomSlider_ValueChanged;

            lblMaximumKM = new Controls.Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblMaximumKM.SetBinding(Label.TextProperty, "MaximumKM");
            lblMaximumKM.SetDynamicResource(Label.TextColorProperty, "black");
            lblMaximumKM.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            lblMaximumKM.SetDynamicResource(Label.FontFamilyProperty, "Medium");

            var distanceGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 28 },
                    new RowDefinition { Height = 35 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 }
                }
            };
            distanceGrid.Children.Add(distanceImage, 0, 0);
            distanceGrid.Children.Add(distanceLabel, 1, 0);
            Grid.SetColumnSpan(distanceLabel, 2);
            distanceGrid.Children.Add(minimumLabel, 0, 1);
            distanceGrid.Children.Add(slider, 1, 1);
            distanceGrid.Children.Add(lblMaximumKM, 2, 1);

            // Filter options
            var firstOptionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            firstOptionsGrid.Children.Add(CreateFilterOption("AllBGColor", "AllCommand", "AllImage", LocalizationResources.all, "AllColor", false), 0, 0);
            firstOptionsGrid.Children.Add(CreateFilterOption("SpecialNeedsBGColor", "SpecialNeedCommand", "SpecialNeedsImage", LocalizationResources.specialNeeds, "SpecialNeedsColor", true), 1, 0);

            var secondOptionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            secondOptionsGrid.Children.Add(CreateFilterOption("JummahBGColor", "JummahCommand", "JummahImage", LocalizationResources.jummah, "JummahColor", false), 0, 0);
            secondOptionsGrid.Children.Add(CreateFilterOption("TimeBGColor", "TimeCommand", "TimeImage", LocalizationResources.time, "TimeColor", true), 1, 0);

            var thirdOptionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                }
            };
            thirdOptionsGrid.Children.Add(CreateFilterOption("WomanBGColor", "WomanCommand", "WomanImage", LocalizationResources.woman, "WomanColor", true), 0, 0);

            // Save button
            var saveButton = new Controls.Button
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 10,
                Margin = new Thickness(60, 0)
            };
            saveButton.SetBinding(Button.TextProperty, new Binding(".", source: LocalizationResources.save));
            saveButton.SetDynamicResource(Button.TextColorProperty, "white");
            saveButton.SetDynamicResource(Button.FontSizeProperty, "FontSize18");
            saveButton.SetDynamicResource(Button.FontFamilyProperty, "Heavy");
            saveButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeDarkColor");
            saveButton.Clicked += Save_Clicked;

            var filterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10),
                RowDefinitions =
                {
                    new RowDefinition { Height = 80 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 10 },
                    new RowDefinition { Height = 50 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            filterGrid.Children.Add(distanceGrid, 0, 0);
            filterGrid.Children.Add(firstOptionsGrid, 0, 1);
            filterGrid.Children.Add(secondOptionsGrid, 0, 2);
            filterGrid.Children.Add(thirdOptionsGrid, 0, 3);
            filterGrid.Children.Add(saveButton, 0, 5);

            var cardLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 360,
                Margin = new Thickness(15, 0),
                Children = { headerLayout, filterGrid }
            };

            var card = new Controls.RoundedCornerView();
            card.SetDynamicResource(Controls.RoundedCornerView.FillColorProperty, "white");
            card.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 15d);
            card.Children.Add(cardLayout);

            masjidFilterPopup = this;

            Content = new StackLayout
            {
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(20, 0) },
                Children = { card }
            };
        }

        /// <summary>
        /// The four path arguments are binding paths resolved against the BindingContext, so each
        /// option's fill, text color, image and tap command follow the view model.
        /// </summary>
        private Controls.RoundedCornerView CreateFilterOption(string backgroundColorPath, string commandPath, string imagePath, string text, string textColorPath, bool alignTextStart)
        {
            var option = new Controls.RoundedCornerView
            {
                BackgroundColor = Color.Transparent
            };
            option.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 8d);
            option.SetBinding(Controls.RoundedCornerView.FillColorProperty, backgroundColorPath);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            option.GestureRecognizers.Add(tap);

            var image = new Controls.Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(7, 7, 0, 7),
                BackgroundColor = Color.Transparent
            };
            image.SetValue(Controls.Image.IsTransformProperty, false);
            image.SetBinding(Image.SourceProperty, imagePath);
            AutomationProperties.SetIsInAccessibleTree(image, true);
            // The fixed string is the binding source, so the accessible name and the label text do
            // not follow later changes to the BindingContext.
            image.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: text));

            var label = new Controls.Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // When false, the label keeps its default text alignment.
            if (alignTextStart)
            {
                label.HorizontalTextAlignment = TextAlignment.Start;
            }
            label.SetBinding(Label.TextProperty, new Binding(".", source: text));
            label.SetBinding(Label.TextColorProperty, textColorPath);
            label.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
            label.SetDynamicResource(Label.FontFamilyProperty, "Medium");

            option.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Children = { image, label }
            });
            return option;
        }
    }
}
