/*
 * Tells whether the bound value is an instance of the Type passed as the parameter.
 */
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(object), typeof(bool))]
    public class IsTypeConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is not Type type)
                return DependencyProperty.UnsetValue;

            // Null values give false, and a missing or non-Type parameter yields UnsetValue.
            return type.IsInstanceOfType(value);
        }
    }
}
