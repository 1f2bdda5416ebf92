/*
 * Builds in code the view for one prayer entry: a ScrollView holding a rounded, shadowed card, and
 * inside it a centered stack showing an icon, a time and a prayer type. Every data value comes
 * from bindings to property names on the BindingContext, so nothing is read here. Colors and fonts
 * come from dynamic resource keys, so they follow later changes to the resource dictionaries.
 */
using Xamarin.Forms;

namespace torvano.Views
{
    public partial class IslamicCalendarView : ContentView
    {
        private sealed partial class PrayerItemTemplate
        {
            /// <summary>
            /// Each call creates a new tree and keeps no state, so every item gets its own
            /// controls; the outer ScrollView is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The scroll bar is hidden, but the card can still scroll if its content outgrows
                // the space it gets.
                var scrollView = new ScrollView
                {
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never
                };

                var roundedCornerView = new FormsEssentials.Controls.RoundedCornerView();
                roundedCornerView.HeightRequest = 130d;
                // Radius, shadow flag, shadow radius and shadow type are fixed values, while the
                // shadow and fill colors use resource keys and can change with the theme.
                roundedCornerView.SetValue(FormsEssentials.Controls.RoundedCornerView.RoundedCornerRadiusProperty, 10d);
                roundedCornerView.SetDynamicResource(FormsEssentials.Controls.RoundedCornerView.ShadowColorProperty, "grayColor");
                roundedCornerView.SetDynamicResource(FormsEssentials.Controls.RoundedCornerView.FillColorProperty, "white");
                roundedCornerView.SetValue(FormsEssentials.Controls.RoundedCornerView.HasShadowProperty, true);
                roundedCornerView.VerticalOptions = LayoutOptions.FillAndExpand;
                roundedCornerView.SetValue(FormsEssentials.Controls.RoundedCornerView.ShadowRadiusProperty, 3f);
                roundedCornerView.SetValue(FormsEssentials.Controls.RoundedCornerView.ShadowTypeProperty, FormsEssentials.Controls.ShadowType.Bottom);
                roundedCornerView.Margin = new Thickness(8d);
                // The card gets its own accessible name from AutomationPropertyNameMain, separate
                // from the icon's name set below.
                roundedCornerView.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                roundedCornerView.SetBinding(AutomationProperties.NameProperty, "AutomationPropertyNameMain");

                var stackLayout = new StackLayout
                {
                    Spacing = 8d,
                    Margin = new Thickness(10d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                var image = new FormsEssentials.Controls.Image();
                image.HeightRequest = 30d;
                image.WidthRequest = 30d;
                // Binding paths are plain strings, so a renamed or missing property on the bound
                // item leaves the control empty without a compile error.
                image.SetBinding(Image.SourceProperty, "Image");
                image.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                image.SetBinding(AutomationProperties.NameProperty, "AutomationPropertyName");
                image.SetDynamicResource(FormsEssentials.Controls.Image.TintColorProperty, "themeDarkColor");
                image.HorizontalOptions = LayoutOptions.Center;
                stackLayout.Children.Add(image);

                var timeLabel = new FormsEssentials.Controls.Label();
                timeLabel.SetBinding(Label.TextProperty, "PrayerTime");
                timeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
                timeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                timeLabel.HorizontalTextAlignment = TextAlignment.Center;
                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                timeLabel.SetDynamicResource(Label.TextColorProperty, "darkGraytextColor");
                stackLayout.Children.Add(timeLabel);

                var typeLabel = new FormsEssentials.Controls.Label();
                typeLabel.SetBinding(Label.TextProperty, "PrayerType");
                typeLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize15");
                typeLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                // Bold is the only styling that differs from the time label above.
                typeLabel.FontAttributes = FontAttributes.Bold;
                typeLabel.HorizontalTextAlignment = TextAlignment.Center;
                typeLabel.VerticalTextAlignment = TextAlignment.Center;
                typeLabel.SetDynamicResource(Label.TextColorProperty, "darkGraytextColor");
                stackLayout.Children.Add(typeLabel);

                // The card's 8-unit margin is outside the card and the stack's 10-unit margin is
                // inside it.
                roundedCornerView.Children.Add(stackLayout);
                scrollView.Content = roundedCornerView;
                return scrollView;
            }
        }
    }
}
