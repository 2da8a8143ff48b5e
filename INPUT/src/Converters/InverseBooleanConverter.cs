/*
 * Negates a bool in both directions and keeps null for nullable bool targets on the way back.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    [ValueConversion(typeof(bool?), typeof(bool?))]
    public class InverseBooleanConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
                return !boolValue;
            // Non-bool input, including null, comes back as null.
            return null;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
                return !boolValue;
            if (value is null && targetType == typeof(bool?))
                return null;
            // Any other value on the way back, such as null for a plain bool target, throws.
            throw new InvalidOperationException("InverseBooleanConverter can only be used two-way.");
        }
    }
}
