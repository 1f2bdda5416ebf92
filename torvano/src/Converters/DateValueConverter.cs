/*
 * Binding converter that shows a DateTime as month abbreviation, day with an English ordinal
 * suffix, and year. A null value becomes an empty string, and ConvertBack always returns an empty
 * string.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace torvano.Converters
{
    public class DateValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value != null)
            {
                // This cast throws InvalidCastException for any non-null value that is not a
                // DateTime, before Format's own type check is reached.
                DateTime date = (DateTime)value;
                return Format(date);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        public string Format(object arg)
        {
            if (!(arg is DateTime))
                throw new NotSupportedException();
            DateTime dt = (DateTime)arg;
            string suffix;
            // Days 11, 12 and 13 take "th" even though they end in 1, 2 or 3; for example, day 12
            // gives "12th" while day 22 gives "22nd".
            if (new[] { 11, 12, 13 }.Contains(dt.Day)) suffix = "th";
            else if (dt.Day % 10 == 1) suffix = "st";
            else if (dt.Day % 10 == 2) suffix = "nd";
            else if (dt.Day % 10 == 3) suffix = "rd";
            else suffix = "th";
            // Argument 1 is formatted twice, once for the month and once for the year, under the
            // current culture. Arguments 0 and 2 are the day number and its suffix.
            return String.Format("{1:MMM} {0}{2} {1:yyyy}", dt.Day, arg, suffix);
        }


    }
}
