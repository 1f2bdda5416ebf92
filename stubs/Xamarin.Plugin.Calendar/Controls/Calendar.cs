// Stands in for Xamarin.Plugin.Calendar.Controls.Calendar: a month of day buttons; a tapped day sets SelectedDate.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.Plugin.Calendar.Controls
{
    /// <summary>
    /// Shows the month of SelectedDate (or the one the header's arrows turned to): the header
    /// (HeaderSectionTemplate, bound to the calendar, else the month's name), the day titles, one
    /// button per day of that month, and SelectedDate in SelectedDateTextFormat. The host picks
    /// a day by tapping its number, or any date by setting SelectedDate (two-way, so the bound value follows).
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), typeof(DateTime), DateTime.Today, true, BindingMode.TwoWay);
        public static readonly BindableProperty CultureProperty = Create(nameof(Culture), typeof(CultureInfo), null, true);
        public static readonly BindableProperty SelectedDateTextFormatProperty = Create(nameof(SelectedDateTextFormat), typeof(string), "d MMM yyyy", true);
        public static readonly BindableProperty HeaderSectionTemplateProperty = Create(nameof(HeaderSectionTemplate), typeof(DataTemplate), null, true);
        public static readonly BindableProperty DaysTitleLabelStyleProperty = Create(nameof(DaysTitleLabelStyle), typeof(Style), null, true);
        /// <summary>
        /// AnimateCalendar, SwipeToChangeMonthEnabled and SwipeUpToHideEnabled are stored but never
        /// read by this stub, so it neither animates nor reacts to swipes. In the plugin, these
        /// settings control the month-change animation and the swipe gestures.
        /// </summary>
        public static readonly BindableProperty AnimateCalendarProperty = Create(nameof(AnimateCalendar), typeof(bool), true);
        public static readonly BindableProperty SwipeToChangeMonthEnabledProperty = Create(nameof(SwipeToChangeMonthEnabled), typeof(bool), true);
        public static readonly BindableProperty SwipeUpToHideEnabledProperty = Create(nameof(SwipeUpToHideEnabled), typeof(bool), true);
        public static readonly BindableProperty DayViewCornerRadiusProperty = Create(nameof(DayViewCornerRadius), typeof(float), 20f);
        public static readonly BindableProperty DayViewSizeProperty = Create(nameof(DayViewSize), typeof(double), 40d);
        public static readonly BindableProperty DaysTitleHeightProperty = Create(nameof(DaysTitleHeight), typeof(double), 30d);
        public static readonly BindableProperty DaysTitleColorProperty = Create(nameof(DaysTitleColor), typeof(Color), Color.Default);
        public static readonly BindableProperty DeselectedDayTextColorProperty = Create(nameof(DeselectedDayTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty MonthLabelColorProperty = Create(nameof(MonthLabelColor), typeof(Color), Color.Default);
        /// <summary>
        /// This stub stores OtherMonthDayColor and TodayOutlineColor but never reads them in Build,
        /// so setting them changes nothing on screen. Today is marked only by TodayFillColor, and a
        /// day that is also selected loses even that.
        /// </summary>
        public static readonly BindableProperty OtherMonthDayColorProperty = Create(nameof(OtherMonthDayColor), typeof(Color), Color.Default);
        public static readonly BindableProperty SelectedDayBackgroundColorProperty = Create(nameof(SelectedDayBackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty SelectedDayTextColorProperty = Create(nameof(SelectedDayTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TodayFillColorProperty = Create(nameof(TodayFillColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TodayOutlineColorProperty = Create(nameof(TodayOutlineColor), typeof(Color), Color.Default);

        DateTime? mShown;

        public Calendar()
        {
            PrevMonthCommand = new Command(() => { mShown = ShownMonth.AddMonths(-1); Build(); });
            NextMonthCommand = new Command(() => { mShown = ShownMonth.AddMonths(1); Build(); });
            Build();
        }

        /// <summary>The month on show: SelectedDate's, until the header's arrows turn it.</summary>
        DateTime ShownMonth => mShown ?? new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
        public string MonthText => ShownMonth.ToString("MMMM", Culture ?? CultureInfo.CurrentCulture);
        public int Year => ShownMonth.Year;
        public Command PrevMonthCommand { get; }
        public Command NextMonthCommand { get; }

        public DateTime SelectedDate { get => (DateTime)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public string SelectedDateTextFormat { get => (string)GetValue(SelectedDateTextFormatProperty); set => SetValue(SelectedDateTextFormatProperty, value); }
        public DataTemplate HeaderSectionTemplate { get => (DataTemplate)GetValue(HeaderSectionTemplateProperty); set => SetValue(HeaderSectionTemplateProperty, value); }
        public Style DaysTitleLabelStyle { get => (Style)GetValue(DaysTitleLabelStyleProperty); set => SetValue(DaysTitleLabelStyleProperty, value); }
        public bool AnimateCalendar { get => (bool)GetValue(AnimateCalendarProperty); set => SetValue(AnimateCalendarProperty, value); }
        public bool SwipeToChangeMonthEnabled { get => (bool)GetValue(SwipeToChangeMonthEnabledProperty); set => SetValue(SwipeToChangeMonthEnabledProperty, value); }
        public bool SwipeUpToHideEnabled { get => (bool)GetValue(SwipeUpToHideEnabledProperty); set => SetValue(SwipeUpToHideEnabledProperty, value); }
        public float DayViewCornerRadius { get => (float)GetValue(DayViewCornerRadiusProperty); set => SetValue(DayViewCornerRadiusProperty, value); }
        public double DayViewSize { get => (double)GetValue(DayViewSizeProperty); set => SetValue(DayViewSizeProperty, value); }
        public double DaysTitleHeight { get => (double)GetValue(DaysTitleHeightProperty); set => SetValue(DaysTitleHeightProperty, value); }
        public Color DaysTitleColor { get => (Color)GetValue(DaysTitleColorProperty); set => SetValue(DaysTitleColorProperty, value); }
        public Color DeselectedDayTextColor { get => (Color)GetValue(DeselectedDayTextColorProperty); set => SetValue(DeselectedDayTextColorProperty, value); }
        public Color MonthLabelColor { get => (Color)GetValue(MonthLabelColorProperty); set => SetValue(MonthLabelColorProperty, value); }
        public Color OtherMonthDayColor { get => (Color)GetValue(OtherMonthDayColorProperty); set => SetValue(OtherMonthDayColorProperty, value); }
        public Color SelectedDayBackgroundColor { get => (Color)GetValue(SelectedDayBackgroundColorProperty); set => SetValue(SelectedDayBackgroundColorProperty, value); }
        public Color SelectedDayTextColor { get => (Color)GetValue(SelectedDayTextColorProperty); set => SetValue(SelectedDayTextColorProperty, value); }
        public Color TodayFillColor { get => (Color)GetValue(TodayFillColorProperty); set => SetValue(TodayFillColorProperty, value); }
        public Color TodayOutlineColor { get => (Color)GetValue(TodayOutlineColorProperty); set => SetValue(TodayOutlineColorProperty, value); }

        /// <summary>Properties that change what is shown rebuild the month; the others only take effect on the next build.</summary>
        static BindableProperty Create(string name, Type type, object defaultValue, bool rebuilds = false, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, type, typeof(Calendar), defaultValue, mode, propertyChanged: rebuilds ? (b, o, n) => { if (name == nameof(SelectedDate)) ((Calendar)b).mShown = null; ((Calendar)b).Build(); } : (BindableProperty.BindingPropertyChangedDelegate)null);

        void Build()
        {
            var culture = Culture ?? CultureInfo.CurrentCulture;
            DateTime selected = SelectedDate.Date;
            var month = ShownMonth;
            var layout = new StackLayout { Spacing = 0 };

            var header = HeaderSectionTemplate?.CreateContent() as View;
            if (header != null)
                header.BindingContext = this;
            layout.Children.Add(header ?? new Label { Text = month.ToString("MMMM yyyy", culture), TextColor = MonthLabelColor, HorizontalTextAlignment = TextAlignment.Center });

            var days = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            var firstDay = (int)culture.DateTimeFormat.FirstDayOfWeek;
            for (int column = 0; column < 7; column++)
                days.Children.Add(new Label
                {
                    Text = culture.DateTimeFormat.AbbreviatedDayNames[(firstDay + column) % 7],
                    Style = DaysTitleLabelStyle,
                    TextColor = DaysTitleColor,
                    HeightRequest = DaysTitleHeight,
                    HorizontalTextAlignment = TextAlignment.Center
                }, column, 0);
            int offset = ((int)month.DayOfWeek - firstDay + 7) % 7;
            for (var day = month; day.Month == month.Month; day = day.AddDays(1))
            {
                var date = day;
                int cell = offset + day.Day - 1;
                bool isSelected = date == selected;
                days.Children.Add(new Button
                {
                    Text = date.Day.ToString(CultureInfo.InvariantCulture),
                    HeightRequest = DayViewSize,
                    CornerRadius = (int)DayViewCornerRadius,
                    TextColor = isSelected ? SelectedDayTextColor : DeselectedDayTextColor,
                    BackgroundColor = isSelected ? SelectedDayBackgroundColor : date == DateTime.Today ? TodayFillColor : Color.Transparent,
                    Command = new Command(() => SelectedDate = date)
                }, cell % 7, 1 + cell / 7);
            }
            layout.Children.Add(days);

            layout.Children.Add(new Label { Text = selected.ToString(SelectedDateTextFormat, culture), HorizontalTextAlignment = TextAlignment.Center });
            Content = layout;
        }
    }
}
