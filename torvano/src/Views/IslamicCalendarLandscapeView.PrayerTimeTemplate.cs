/*
 * Builds the visual for one prayer entry in a list: a shadowed rounded card holding a centred
 * stack with an icon, the prayer time and the prayer name. The DataTemplate calls the factory
 * method for each item, and each part binds to the item's own properties: Image,
 * AutomationPropertyName, PrayerTime and PrayerType. Colours and fonts come from dynamic resource
 * keys, so theme changes reach cards already on screen.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Controls = FormsEssentials.Controls;

namespace torvano.Views
{
    public partial class IslamicCalendarLandscapeView : ContentView
    {
        // Item template for a single prayer: icon, time and prayer name on a rounded card.
        internal static DataTemplate PrayerTimeTemplate { get; } = new DataTemplate(CreatePrayerTimeCard);

        /// <summary>
        /// Builds a fresh card on every call, so items never share controls. The bindings resolve
        /// against whatever BindingContext the list assigns to the returned card.
        /// </summary>
        private static object CreatePrayerTimeCard()
        {
            var card = new Controls.RoundedCornerView();
            card.SetValue(VisualElement.HeightRequestProperty, 130d);
            card.SetValue(Controls.RoundedCornerView.RoundedCornerRadiusProperty, 10d);
            // A dynamic resource keeps following its key, so replacing "grayColor" or "white" in
            // the resources restyles existing cards without rebuilding them.
            card.SetDynamicResource(Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
            card.SetDynamicResource(Controls.RoundedCornerView.FillColorProperty, "white");
            card.SetValue(Controls.RoundedCornerView.HasShadowProperty, true);
            card.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            card.SetValue(Controls.RoundedCornerView.ShadowRadiusProperty, 3f);
            card.SetValue(Controls.RoundedCornerView.ShadowTypeProperty, Controls.ShadowType.Bottom);
            card.SetValue(View.MarginProperty, new Thickness(8d));

            var stack = new StackLayout
            {
                Spacing = 8d,
                Margin = new Thickness(10d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var icon = new Controls.Image
            {
                HeightRequest = 30d,
                WidthRequest = 30d,
                HorizontalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, new Binding("Image"));
            // Keeps the icon in the accessibility tree and gives it the item's
            // AutomationPropertyName, so screen readers announce it instead of passing over it.
            icon.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            icon.SetBinding(AutomationProperties.NameProperty, new Binding("AutomationPropertyName"));
            icon.SetDynamicResource(Controls.Image.TintColorProperty, "themeDarkColor");
            stack.Children.Add(icon);

            var timeLabel = new Controls.Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The text is bound with no converter or format, so the item must supply PrayerTime
            // ready for display.
            timeLabel.SetBinding(Label.TextProperty, new Binding("PrayerTime"));
            timeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
            timeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            timeLabel.SetDynamicResource(Label.TextColorProperty, "darkGraytextColor");
            stack.Children.Add(timeLabel);

            var typeLabel = new Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            typeLabel.SetBinding(Label.TextProperty, new Binding("PrayerType"));
            typeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
            typeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            typeLabel.SetDynamicResource(Label.TextColorProperty, "darkGraytextColor");
            stack.Children.Add(typeLabel);

            // The stack is the card's only child, and the card is returned as object to match the
            // DataTemplate factory signature.
            card.Children.Add(stack);
            return card;
        }
    }
}
