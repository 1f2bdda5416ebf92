/*
 * Builds, in code, the data template for one prayer-time entry in the landscape home view. Each
 * entry is a horizontal row holding a centered column of icon, prayer name and time, followed by a
 * thin vertical divider. Every visual value comes from bindings on the item or from dynamic
 * resources, so one template serves every entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Controls = FormsEssentials.Controls;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLandscapeView : ContentView
    {        
        /// <summary>
        /// The lambda passed to DataTemplate runs once per realized item, so each entry gets its
        /// own control tree and its own tap recognizer.
        /// </summary>
        private DataTemplate CreatePrayerTimeTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The row is the accessible element and takes its spoken name from
                // AutomationPropertyNameMain; the icon is excluded further down so it is not
                // announced separately.
                AutomationProperties.SetIsInAccessibleTree(container, true);
                container.SetBinding(AutomationProperties.NameProperty, "AutomationPropertyNameMain");

                var tapGesture = new TapGestureRecognizer();
                // PrayerTile_Tapped is wired for every entry, so all entries open the same
                // prayer page.
                tapGesture.Tapped += PrayerTile_Tapped;
                // The recognizer sits on the outer row, so taps on the padding and the divider
                // also count.
                container.GestureRecognizers.Add(tapGesture);

                // The 21-unit horizontal padding keeps the text clear of the divider and of the
                // neighbouring entry.
                var content = new StackLayout
                {
                    Padding = new Thickness(21, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                var icon = new Controls.Image
                {
                    HeightRequest = 23,
                    WidthRequest = 23
                };
                icon.SetBinding(Image.SourceProperty, "Image");
                // CellColor tints the icon and colors both labels, so that one item property sets
                // the whole entry's color.
                icon.SetBinding(Controls.Image.TintColorProperty, "CellColor");
                AutomationProperties.SetIsInAccessibleTree(icon, false);
                icon.HorizontalOptions = LayoutOptions.Center;
                content.Children.Add(icon);

                var prayerTypeLabel = new Controls.Label();
                prayerTypeLabel.SetBinding(Label.TextProperty, "PrayerType");
                // Size and family are looked up by resource key and follow changes to those
                // resources at runtime.
                prayerTypeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                prayerTypeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                prayerTypeLabel.FontAttributes = FontAttributes.Bold;
                prayerTypeLabel.HorizontalTextAlignment = TextAlignment.Center;
                prayerTypeLabel.VerticalTextAlignment = TextAlignment.Center;
                prayerTypeLabel.SetBinding(Label.TextColorProperty, "CellColor");
                content.Children.Add(prayerTypeLabel);

                var prayerTimeLabel = new Controls.Label();
                prayerTimeLabel.SetBinding(Label.TextProperty, "PrayerTime");
                prayerTimeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                prayerTimeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                prayerTimeLabel.HorizontalTextAlignment = TextAlignment.Center;
                // Both labels share size and family, so only the bold weight tells the prayer name
                // apart from its time.
                prayerTimeLabel.FontAttributes = FontAttributes.None;
                prayerTimeLabel.VerticalTextAlignment = TextAlignment.Center;
                prayerTimeLabel.SetBinding(Label.TextColorProperty, "CellColor");
                content.Children.Add(prayerTimeLabel);

                container.Children.Add(content);

                // With Spacing 0 on the row, this one-unit line sits directly after the padded
                // column and stretches to the row's full height.
                var divider = new BoxView
                {
                    WidthRequest = 1
                };
                divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "darkGraytextColor");
                divider.HorizontalOptions = LayoutOptions.End;
                divider.VerticalOptions = LayoutOptions.FillAndExpand;
                container.Children.Add(divider);

                return container;
            });
        }
    }
}
