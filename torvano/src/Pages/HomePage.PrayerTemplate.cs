/*
 * Builds the item template for the home page's prayer tiles: each tile is a horizontal row holding
 * a centred column (icon, prayer name, prayer time) and a thin vertical divider. Every visual
 * value comes from bindings to the item's properties or from dynamic resources, and a tap on the
 * tile goes to PrayerTile_Tapped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    public partial class HomePage : BaseMasterDetailPage
    {
        /// <summary>
        /// The factory lambda runs once for each view the template creates, so every tile gets its
        /// own layouts, labels and tap recognizer. The binding paths are resolved against that
        /// tile's BindingContext.
        /// </summary>
        internal DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 120
                };

                // The outer row joins the accessibility tree and takes its name from
                // AutomationPropertyNameMain. The icon is left out of the tree below, so a screen
                // reader meets the tile as one element with that bound name.
                stackLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                stackLayout.SetBinding(AutomationProperties.NameProperty, new Binding("AutomationPropertyNameMain"));

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The handler is attached on the outer layout, so a tap anywhere on the tile, icon
                // and labels included, raises PrayerTile_Tapped.
                tapGestureRecognizer.Tapped += PrayerTile_Tapped;
                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

                // This inner stack keeps the default vertical orientation, so the icon, name and
                // time are stacked top to bottom and centred within the row, with 10 units of
                // horizontal padding.
                StackLayout stackLayoutImageLabel = new StackLayout
                {
                    Padding = new Thickness(10, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                FormsEssentials.Controls.Image imgIcons = new FormsEssentials.Controls.Image

                {
                    HeightRequest = 23,
                    WidthRequest = 23,
                    HorizontalOptions = LayoutOptions.Center,
                };
                imgIcons.SetBinding(Image.SourceProperty, new Binding("Image"));
                // The icon tint and both label colours bind to the same CellColor, so one item
                // property recolours the whole tile at once.
                imgIcons.SetBinding(FormsEssentials.Controls.Image.TintColorProperty, new Binding("CellColor"));
                imgIcons.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

                stackLayoutImageLabel.Children.Add(imgIcons);

                FormsEssentials.Controls.Label label = new FormsEssentials.Controls.Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // Dynamic resources are looked up by key and follow changes to the resource
                // dictionary at runtime.
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                label.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

                label.SetBinding(FormsEssentials.Controls.Label.TextColorProperty, new Binding("CellColor"));
                label.SetBinding(FormsEssentials.Controls.Label.TextProperty, new Binding("PrayerType"));
                stackLayoutImageLabel.Children.Add(label);

                FormsEssentials.Controls.Label timeLabel = new FormsEssentials.Controls.Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // The time label shares the name label's size and family and differs only in
                // having no bold.
                timeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                timeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

                timeLabel.SetBinding(Label.TextColorProperty, new Binding("CellColor"));
                timeLabel.SetBinding(Label.TextProperty, new Binding("PrayerTime"));

                stackLayoutImageLabel.Children.Add(timeLabel);

                stackLayout.Children.Add(stackLayoutImageLabel);
                // The 1-unit-wide box sits at the End of the row and fills its height, drawing a
                // vertical divider on each tile's right edge.
                BoxView boxView = new BoxView() { WidthRequest = 1, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.FillAndExpand };
                boxView.SetDynamicResource(VisualElement.BackgroundColorProperty, "darkGraytextColor");

                stackLayout.Children.Add(boxView);
                // The outer row is the root view returned for each item.
                return stackLayout;
            });
        }
    }
}
