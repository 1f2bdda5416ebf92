/*
 * Binding converter that negates a bool, turns any other non-null value into true and null into
 * false. ConvertBack always returns false, whatever the input.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace torvano.Converters
{
    public class BooleanInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is bool)
                    return !(bool)value;
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
