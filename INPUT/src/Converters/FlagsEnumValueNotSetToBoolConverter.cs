/*
 * Tells whether a flag passed as the parameter is absent from a bound flags enum value.
 */
using System.Windows;
using System.Windows.Data;
using INPUT.Properties;

namespace INPUT.Converters
{
    [ValueConversion(typeof(Enum), typeof(bool))]
    public class FlagsEnumValueNotSetToBoolConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both must be the same enum type, or the result is UnsetValue. A zero parameter
            // always counts as set, since HasFlag(0) is true, so it gives false.
            if (value is Enum val && parameter is Enum test && val.GetType() == test.GetType())
                return parameter != null && !val.HasFlag(test);

            return DependencyProperty.UnsetValue;
        }
    }
}
