/*
 * Builds the calendar's header in code: a 50-unit-high strip holding a three-column grid with a
 * back arrow, a two-line centered title and a forward arrow. Nothing here stores month state; tap
 * commands, title text and month colour come from bindings resolved against the BindingContext the
 * header inherits from its parent. Each call returns a new, independent view tree.
 */
using System;
using torvano.AppResources;
using Xamarin.Forms;
using Controls = FormsEssentials.Controls;

namespace torvano.Views
{
    public partial class IslamicCalendarView : ContentView
    {
        /// <summary>
        /// Creates every control and binding on each call, so calling it twice gives two separate
        /// headers that share only the inherited BindingContext.
        /// </summary>
        private View CreateHeaderSectionView()
        {
            var headerLayout = new StackLayout
            {
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The two fixed 30-unit columns hold the arrows, and the star column takes whatever is
            // left. For example, in a 360-wide header the 10-unit side padding leaves 340, so the
            // title gets 280.
            var headerGrid = new Grid { Padding = new Thickness(10, 0) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });

            // Previous month button
            var prevMonthView = new ContentView
            {
                HeightRequest = 30,
                WidthRequest = 30,
                Padding = new Thickness(7),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(prevMonthView, 0);
            var prevTap = new TapGestureRecognizer();
            // With only a path and no source, this binding reads PrevMonthCommand from the
            // inherited BindingContext. If that property is absent, Command stays unset and the
            // tap does nothing.
            prevTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PrevMonthCommand"));
            prevMonthView.GestureRecognizers.Add(prevTap);

            var imgBack = new Controls.Image
            {
                StyleId = "imgBack",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_back_white",
                BackgroundColor = Color.Transparent
            };
            imgBack.SetValue(Controls.Image.IsTransformProperty, true);
            imgBack.SetDynamicResource(Controls.Image.TintColorProperty, "skyBlue");
            AutomationProperties.SetIsInAccessibleTree(imgBack, true);
            // Setting the source to the localized string with path "." binds the string itself.
            // The accessible name is therefore fixed when the view is built and does not follow
            // the BindingContext.
            imgBack.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.previousMonth));
            prevMonthView.Content = imgBack;
            headerGrid.Children.Add(prevMonthView);

            // Date and month titles
            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 3
            };
            Grid.SetColumn(titleLayout, 1);

            var hijriDateLabel = new Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            hijriDateLabel.SetBinding(Label.TextColorProperty, new Binding("black"));
            hijriDateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize18");
            hijriDateLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");
            // This path goes through the inherited context's own BindingContext property to reach
            // HijriDateText, one level deeper than the other bindings in this header.
            hijriDateLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.HijriDateText"));
            titleLayout.Children.Add(hijriDateLabel);

            var monthLabel = new Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            monthLabel.SetBinding(Label.TextColorProperty, new Binding("MonthLabelColor"));
            monthLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            monthLabel.SetDynamicResource(Label.FontFamilyProperty, "Heavy");

            // The month and the year are separate spans joined by a literal space, so each updates
            // on its own. For example, MonthText "Safar" and Year 1446 display as "Safar 1446".
            var monthText = new FormattedString();
            var monthSpan = new Span();
            monthSpan.SetBinding(Span.TextProperty, new Binding("MonthText", BindingMode.TwoWay));
            monthText.Spans.Add(monthSpan);
            monthText.Spans.Add(new Span { Text = " " });
            var yearSpan = new Span();
            yearSpan.SetBinding(Span.TextProperty, new Binding("Year", BindingMode.TwoWay));
            monthText.Spans.Add(yearSpan);
            monthLabel.FormattedText = monthText;
            titleLayout.Children.Add(monthLabel);
            headerGrid.Children.Add(titleLayout);

            // Next month button
            var nextMonthView = new ContentView
            {
                HeightRequest = 30,
                WidthRequest = 30,
                Padding = new Thickness(7),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(nextMonthView, 2);
            var nextTap = new TapGestureRecognizer();
            nextTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NextMonthCommand"));
            nextMonthView.GestureRecognizers.Add(nextTap);

            // This reuses the back-arrow image rotated by 180 degrees, so both arrows share one
            // asset and one tint.
            var imgNext = new Controls.Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Rotation = 180,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_back_white",
                BackgroundColor = Color.Transparent
            };
            imgNext.SetValue(Controls.Image.IsTransformProperty, true);
            imgNext.SetDynamicResource(Controls.Image.TintColorProperty, "skyBlue");
            AutomationProperties.SetIsInAccessibleTree(imgNext, true);
            // The accessible name comes from the localized next-month string, which is read once
            // at build time, the same as for the back arrow.
            imgNext.SetBinding(AutomationProperties.NameProperty, new Binding(".", source: LocalizationResources.nextMonth));
            nextMonthView.Content = imgNext;
            headerGrid.Children.Add(nextMonthView);

            headerLayout.Children.Add(headerGrid);
            // The caller places the returned stack; the grid inside fills it because the stack's
            // options are set to FillAndExpand.
            return headerLayout;
        }
    }
}
