/*
 * Builds the row template for a list of adhan choices: a four-column grid showing an icon, a name,
 * an optional audio button and a check mark. Each control binds to properties of the row's item,
 * such as Icon, Name, AudioIcon and IsSelected. Tapping the row calls TapGestureRecognizer_Tapped,
 * and tapping the audio area calls Handle_Tapped_Audio. Accessibility is set so screen readers
 * reach the audio button and the check mark but skip the decorative images.
 */
using FormsEssentials.Pages;
using Torreria.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    public partial class EditPrayerPage : BaseContentPage
    {
        private DataTemplate CreateAdhanItemTemplate()
        {
            // The factory lambda runs for each row, so every row gets its own grid, recognizers
            // and images, all bound to that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 10 };
                // The columns are a 30-unit icon, a star column that gives the name all remaining
                // width, then 30 units each for the audio button and the check mark.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

                // The recognizer sits on the whole grid, so its handler receives the grid as
                // sender, and the grid's BindingContext is the row item.
                var rowTap = new TapGestureRecognizer();
                rowTap.Tapped += TapGestureRecognizer_Tapped;
                grid.GestureRecognizers.Add(rowTap);

                var icon = new FormsEssentials.Controls.Image
                {
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                Grid.SetColumn(icon, 0);
                icon.SetBinding(Image.SourceProperty, "Icon");
                AutomationProperties.SetIsInAccessibleTree(icon, false);
                grid.Children.Add(icon);

                var nameLabel = new FormsEssentials.Controls.Label();
                Grid.SetColumn(nameLabel, 1);
                // A dynamic resource lets the label's style follow later changes to the
                // "lableStyle" resource.
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "lableStyle");
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var audioLayout = new StackLayout
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(audioLayout, 2);
                // The layout, not its inner image, is the accessible element, so the audio control
                // is announced once using the AutomationAudioIcon name.
                AutomationProperties.SetIsInAccessibleTree(audioLayout, true);
                audioLayout.SetBinding(AutomationProperties.NameProperty, "AutomationAudioIcon");
                audioLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleAudioIcon");

                var audioTap = new TapGestureRecognizer();
                audioTap.Tapped += Handle_Tapped_Audio;
                audioLayout.GestureRecognizers.Add(audioTap);

                var audioIcon = new FormsEssentials.Controls.Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Margin = new Thickness(5)
                };
                // The tint comes from the themeDarkColor resource, so the icon follows theme
                // changes.
                audioIcon.SetDynamicResource(FormsEssentials.Controls.Image.TintColorProperty, "themeDarkColor");
                audioIcon.SetBinding(Image.SourceProperty, "AudioIcon");
                AutomationProperties.SetIsInAccessibleTree(audioIcon, false);
                audioLayout.Children.Add(audioIcon);
                grid.Children.Add(audioLayout);

                var checkedIcon = new FormsEssentials.Controls.Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Source = "ic_checked",
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(checkedIcon, 3);
                // The check mark has a fixed image and appears only while the item's IsSelected is
                // true.
                checkedIcon.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
                checkedIcon.SetDynamicResource(FormsEssentials.Controls.Image.TintColorProperty, "themeDarkColor");
                AutomationProperties.SetIsInAccessibleTree(checkedIcon, true);
                checkedIcon.SetBinding(AutomationProperties.NameProperty, "AutomationSelectAdhan");
                grid.Children.Add(checkedIcon);

                return grid;
            });
        }
    }
}
