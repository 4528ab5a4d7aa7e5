/*
 * Inverts a boolean for WPF bindings in both directions, so a control can react to the opposite of
 * a bound flag.
 */
using System;
using System.Windows.Data;

namespace GenerativeDesign.Dynamo.UI.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Boolean))]
    public class BooleanInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool boolean;
            // Any input that is not a bool, null included, gives false rather than an inverted
            // value: true becomes false, false becomes true, and a string becomes false.
            if (value is bool)
            {
                boolean = (bool)value;
            }
            else
            {
                return false;
            }
            return !boolean;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool boolean;
            if (value is bool)
            {
                boolean = (bool)value;
            }
            else
            {
                return false;
            }
            return !boolean;

        }
    }
}
