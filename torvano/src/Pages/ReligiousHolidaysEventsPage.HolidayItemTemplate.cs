/*
 * Builds, in code, the card view for one holiday item on the religious holidays page. A rounded,
 * shadowed frame holds a two-column grid. The grid stacks a title, a day text, two large day
 * numbers, two small date lines and a thin grey bar. Each label takes its text from a named
 * property of the bound item. Colours, font sizes and font families are looked up by resource key.
 */
using Plugin.LatestVersion;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Controls = FormsEssentials.Controls;

namespace torvano.Pages
{
    public partial class ReligiousHolidaysEventsPage : BaseMasterDetailPage
    {
        private sealed partial class HolidayItemTemplate
        {
            /// <summary>
            /// Each call builds and returns a new frame and a new set of children, so no two items
            /// share any view. The result is typed as object, and callers get the frame as that
            /// type.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Padding is zero, so the grid's own padding is the only inset between the card
                // edge and its content.
                var frame = new Controls.CustomFrame
                {
                    Margin = new Thickness(3),
                    CornerRadius = 15f,
                    HasShadow = true,
                    Padding = new Thickness(0)
                };
                // Shadow settings go through the control's bindable properties, with the opacity
                // and radius given as floats. Only the shadow colour and the background come from
                // dynamic resources.
                frame.SetValue(Controls.CustomFrame.ShadowTypeProperty, Controls.ShadowType.Bottom);
                // A dynamic resource is resolved by key from the resource dictionaries in scope
                // and follows later changes to that key.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "white");
                frame.SetDynamicResource(Controls.CustomFrame.ShadowColorProperty, "darkGray");
                frame.SetValue(Controls.CustomFrame.ShadowOpacityProperty, 0.5f);
                frame.SetValue(Controls.CustomFrame.ShadowRadiusProperty, 2f);

                // The padding order is left 15, top 10, right 10, bottom 5. RowSpacing 10 adds a
                // 10-unit gap between each pair of adjacent rows.
                var grid = new Grid
                {
                    Padding = new Thickness(15, 10, 10, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 10,
                    ColumnSpacing = 0
                };
                // Rows 0 to 3 size to their tallest child: title, day text, the two day numbers,
                // and the two date lines.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Row 4 is 8 units high and holds the separator. Row 5 is an empty 5-unit row,
                // which after the 10-unit row gap leaves space under the bar.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
                // Both columns are 5-star, so they split the width evenly. For example, 300 units
                // left after padding gives 150 to each column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

                // The fixed height of 55 and MaxLines 2 keep every card's title block the same
                // height, whether the title has one line or two.
                var titleLabel = new Controls.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    MaxLines = 2,
                    HeightRequest = 55,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumnSpan(titleLabel, 2);
                // This path binds to the item set as the view's BindingContext. It is not bound to
                // a fixed object.
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
                titleLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                grid.Children.Add(titleLabel);

                // This label is centred and spans both columns, so it sits in the middle of the
                // card under the title.
                var dayTextLabel = new Controls.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(dayTextLabel, 1);
                Grid.SetColumnSpan(dayTextLabel, 2);
                dayTextLabel.SetBinding(Label.TextProperty, "DayText");
                dayTextLabel.SetDynamicResource(Label.TextColorProperty, "black");
                dayTextLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
                dayTextLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
                grid.Children.Add(dayTextLabel);

                // This label is in the left column, paired with the label in row 3, column 0 under
                // it. The right column holds a matching pair bound to DayOfDate and Date. The
                // binding path is spelled "HijariDay" and must match the item's property name
                // exactly.
                var hijriDayLabel = new Controls.Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(hijriDayLabel, 2);
                Grid.SetColumn(hijriDayLabel, 0);
                hijriDayLabel.SetBinding(Label.TextProperty, "HijariDay");
                hijriDayLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
                hijriDayLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize36");
                hijriDayLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                grid.Children.Add(hijriDayLabel);

                // This label mirrors the left-hand day number, with the same size, font and colour
                // keys, so the two numbers line up side by side.
                var dayOfDateLabel = new Controls.Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(dayOfDateLabel, 2);
                Grid.SetColumn(dayOfDateLabel, 1);
                dayOfDateLabel.SetBinding(Label.TextProperty, "DayOfDate");
                dayOfDateLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
                dayOfDateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize36");
                dayOfDateLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                grid.Children.Add(dayOfDateLabel);

                // A LineHeight of 0.83 is a multiplier under 1, which pulls wrapped lines closer
                // together under the large day number.
                var hijriDateLabel = new Controls.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    LineHeight = 0.83
                };
                Grid.SetRow(hijriDateLabel, 3);
                Grid.SetColumn(hijriDateLabel, 0);
                hijriDateLabel.SetBinding(Label.TextProperty, "HijariDate");
                hijriDateLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
                hijriDateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
                hijriDateLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
                grid.Children.Add(hijriDateLabel);

                var dateLabel = new Controls.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    LineHeight = 0.83
                };
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "Date");
                dateLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkColor");
                dateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
                dateLabel.SetDynamicResource(Label.FontFamilyProperty, "Medium");
                grid.Children.Add(dateLabel);

                // The separator spans both columns. FillAndExpand stretches it to the full 8-unit
                // height of row 4, and its corners are rounded by 5.
                var separator = new BoxView
                {
                    CornerRadius = new CornerRadius(5),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 4);
                Grid.SetColumnSpan(separator, 2);
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "lightGray");
                grid.Children.Add(separator);

                // The grid becomes the frame's only content, and the frame is the root of the
                // returned tree.
                frame.Content = grid;
                return frame;
            }
        }
    }
}
