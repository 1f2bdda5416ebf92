/*
 * Binding converter that returns true for null, for a non-string value, or for an empty string,
 * and false only for a non-empty string. ConvertBack always returns false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace torvano.Converters
{
    public class StringVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The `as` cast gives null for a non-string value, so such values fall through to
                // true.
                var input = value as string;
                if (input != null && !String.IsNullOrEmpty(input))
                {
                    return false;
                }
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
