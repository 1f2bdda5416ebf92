/*
 * Builds the data template for one moon entry in a list: its name label sits above a 58-unit
 * square tap area. Inside that area, a selection highlight lies under a 40-unit moon image. A tap
 * runs a command taken from the landscape moon view's binding context, passing the item's
 * MoonValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    public partial class MoonlightPage : FormsEssentials.Pages.BaseContentPage
    {
        private DataTemplate CreateMoonItemTemplate()
        {
            // The factory lambda runs once for each item, so every item gets its own views and
            // bindings.
            return new DataTemplate(() =>
            {
                var stackItem = new StackLayout
                {
                    Spacing = 0d,
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetColumn(stackItem, 0);

                var lblName = new FormsEssentials.Controls.Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // These bindings resolve against the item object, which is the BindingContext the
                // list gives each templated view.
                lblName.SetBinding(Label.TextProperty, "Name");
                lblName.SetBinding(Label.TextColorProperty, "TextColor");
                lblName.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                lblName.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                stackItem.Children.Add(lblName);

                var gridMoon = new Grid
                {
                    HeightRequest = 58d,
                    WidthRequest = 58d
                };

                var tapMoon = new TapGestureRecognizer();
                // The explicit source is needed because the command lives on the landscape view's
                // BindingContext, not on the item; a plain path would look for MoonWeekCommand on
                // the item.
                tapMoon.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.MoonWeekCommand", source: stackMoonViewLandscape));
                tapMoon.SetBinding(TapGestureRecognizer.CommandParameterProperty, "MoonValue");
                gridMoon.GestureRecognizers.Add(tapMoon);

                var imgSelected = new FormsEssentials.Controls.Image
                {
                    HeightRequest = 58d,
                    WidthRequest = 58d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "btn_hover"
                };
                // The highlight is added before the moon image, so the Grid draws it underneath.
                imgSelected.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
                // This keeps screen readers on the moon image alone.
                AutomationProperties.SetIsInAccessibleTree(imgSelected, false);
                gridMoon.Children.Add(imgSelected);

                var imgMoonMon = new FormsEssentials.Controls.Image
                {
                    StyleId = "imgMoonMon",
                    HeightRequest = 40d,
                    WidthRequest = 40d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                imgMoonMon.SetBinding(Image.SourceProperty, "Image");
                AutomationProperties.SetIsInAccessibleTree(imgMoonMon, true);
                // The accessible name reuses the same Image value that supplies the picture.
                imgMoonMon.SetBinding(AutomationProperties.NameProperty, "Image");
                gridMoon.Children.Add(imgMoonMon);

                stackItem.Children.Add(gridMoon);
                return stackItem;
            });
        }
    }
}
