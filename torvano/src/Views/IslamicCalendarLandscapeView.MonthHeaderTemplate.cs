/*
 * Builds a reusable header row for a month view. The row is a three-column grid with a tappable
 * previous arrow on the left, a two-line title in the middle and a tappable next arrow on the
 * right. Nothing is computed here: every text, color and command comes from bindings against
 * whatever binding context the header receives, or from dynamic resources and localized strings.
 * The caller passes the returned DataTemplate to a templated control, which runs the factory
 * lambda for each header it creates.
 */
using System;
using DLToolkit.Forms.Controls;
using torvano.AppResources;
using torvano.ViewModels;
using Xamarin.Forms;
using Essentials = FormsEssentials.Controls;

namespace torvano.Views
{
    public partial class IslamicCalendarLandscapeView : ContentView
    {
        /// <summary>
        /// Returns a template rather than a view, so each header that uses it gets its own element
        /// tree, and the static method keeps no state between headers.
        /// </summary>
        internal static DataTemplate CreateMonthHeaderTemplate()
        {
            // The lambda runs once per header created from the template, so every control and
            // binding below is built fresh each time.
            return new DataTemplate(() =>
            {
                var header = new StackLayout
                {
                    HeightRequest = 50,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The fixed 30-unit outer columns match the 30x30 arrow buttons and the star
                // column takes the rest, so the titles stay between the arrows. For example, a
                // 300-wide header minus 20 of padding and 60 for the two outer columns leaves 220
                // for the titles.
                var grid = new Grid { Padding = new Thickness(10, 0) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

                // Previous month button
                var previousButton = new ContentView
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Padding = new Thickness(7),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(previousButton, 0);
                var previousTap = new TapGestureRecognizer();
                // The command path resolves against the inherited binding context, so that object
                // must expose PrevMonthCommand for the tap to run anything.
                previousTap.SetBinding(TapGestureRecognizer.CommandProperty, "PrevMonthCommand");
                previousButton.GestureRecognizers.Add(previousTap);

                var imgBack = new Essentials.Image
                {
                    StyleId = "imgBack",
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "ic_back_white",
                    BackgroundColor = Color.Transparent
                };
                imgBack.SetValue(Essentials.Image.IsTransformProperty, true);
                // A dynamic resource rather than a fixed color, so the tint follows any later
                // change to the "skyBlue" resource.
                imgBack.SetDynamicResource(Essentials.Image.TintColorProperty, "skyBlue");
                // The arrow is only an image, so it is added to the accessibility tree and given a
                // spoken name below.
                AutomationProperties.SetIsInAccessibleTree(imgBack, true);
                // The "." path with an explicit source binds the name to the localized string
                // itself rather than to a property of the binding context.
                imgBack.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.previousMonth));
                previousButton.Content = imgBack;
                grid.Children.Add(previousButton);

                // Date and month titles
                var titles = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3
                };
                Grid.SetColumn(titles, 1);

                var hijriLabel = new Essentials.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                hijriLabel.SetBinding(Label.TextColorProperty, "black");
                hijriLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
                hijriLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
                // This path reads HijriDateText through the BindingContext property of the label's
                // own context object, one level deeper than the other bindings in this header.
                hijriLabel.SetBinding(Label.TextProperty, "BindingContext.HijriDateText");
                titles.Children.Add(hijriLabel);

                var monthLabel = new Essentials.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                monthLabel.SetBinding(Label.TextColorProperty, "MonthLabelColor");
                monthLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                monthLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

                // The month line is built from spans so that month and year bind separately. It
                // shows MonthText, one fixed space, then Year.
                var monthText = new FormattedString();
                var monthSpan = new Span();
                monthSpan.SetBinding(Span.TextProperty, "MonthText", BindingMode.OneWay);
                monthText.Spans.Add(monthSpan);
                monthText.Spans.Add(new Span { Text = " " });
                var yearSpan = new Span();
                yearSpan.SetBinding(Span.TextProperty, "Year", BindingMode.OneWay);
                monthText.Spans.Add(yearSpan);
                // FormattedText is set instead of Text, so the spans supply the content while the
                // label supplies font, color and alignment.
                monthLabel.FormattedText = monthText;
                titles.Children.Add(monthLabel);

                grid.Children.Add(titles);

                // Next month button
                var nextButton = new ContentView
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Padding = new Thickness(7),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(nextButton, 2);
                var nextTap = new TapGestureRecognizer();
                // This follows the same pattern as the previous button but binds NextMonthCommand.
                nextTap.SetBinding(TapGestureRecognizer.CommandProperty, "NextMonthCommand");
                nextButton.GestureRecognizers.Add(nextTap);

                // Reuses the back icon turned 180 degrees so it points forward, instead of loading
                // a separate image.
                var imgNext = new Essentials.Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Rotation = 180,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "ic_back_white",
                    BackgroundColor = Color.Transparent
                };
                imgNext.SetValue(Essentials.Image.IsTransformProperty, true);
                imgNext.SetDynamicResource(Essentials.Image.TintColorProperty, "skyBlue");
                AutomationProperties.SetIsInAccessibleTree(imgNext, true);
                imgNext.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.nextMonth));
                nextButton.Content = imgNext;
                grid.Children.Add(nextButton);

                // The grid is the header's only child, and the outer StackLayout's 50-unit height
                // request sets the row height.
                header.Children.Add(grid);
                return header;
            });
        }
    }
}
