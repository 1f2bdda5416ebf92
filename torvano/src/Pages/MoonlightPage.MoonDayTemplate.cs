/*
 * Builds the cell template for one day of the moon view. Each cell is a vertical stack with the
 * day's name above a grid that layers a selection highlight under the moon image. The item
 * supplies Name, TextColor, IsSelected, Image and MoonValue, while a tap on the grid runs
 * MoonWeekCommand from stackMoonView's binding context.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FormsEssentials.Pages;

namespace torvano.Pages
{
    public partial class MoonlightPage : BaseContentPage
    {
        private DataTemplate CreateMoonDayTemplate()
        {
            // The factory runs once for each created cell, so every item gets its own controls and
            // bindings.
            return new DataTemplate(() =>
            {
                var nameLabel = new global::FormsEssentials.Controls.Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetBinding(Label.TextColorProperty, "TextColor");
                nameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

                var tapGesture = new TapGestureRecognizer();
                // The cell's BindingContext is the day item, so the command is looked up through
                // stackMoonView instead; that field must be set before any cell is created.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MoonWeekCommand", source: stackMoonView));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "MoonValue");

                var selectionImage = new global::FormsEssentials.Controls.Image
                {
                    HeightRequest = 58,
                    WidthRequest = 58,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "btn_hover"
                };
                selectionImage.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

                var imgMoonMon = new global::FormsEssentials.Controls.Image
                {
                    StyleId = "imgMoonMon",
                    HeightRequest = 40,
                    WidthRequest = 40,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                imgMoonMon.SetBinding(Image.SourceProperty, "Image");
                AutomationProperties.SetIsInAccessibleTree(imgMoonMon, true);
                // The accessible name reuses the Image value that also sets the picture.
                imgMoonMon.SetBinding(AutomationProperties.NameProperty, "Image");

                var moonGrid = new Grid
                {
                    HeightRequest = 58,
                    WidthRequest = 58
                };
                // The tap is on the grid, so taps on either image or on empty space in it all
                // fire.
                moonGrid.GestureRecognizers.Add(tapGesture);
                // Later children draw on top, so the 58-unit highlight sits behind the 40-unit
                // moon and leaves a 9-unit ring on each side.
                moonGrid.Children.Add(selectionImage);
                moonGrid.Children.Add(imgMoonMon);

                var dayLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetColumn(dayLayout, 0);
                dayLayout.Children.Add(nameLabel);
                dayLayout.Children.Add(moonGrid);
                return dayLayout;
            });
        }
    }
}
