/*
 * Compares a bound enum value with the converter parameter and gives true when they are equal.
 */
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class EnumToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Only a true value writes the parameter back, and false does nothing, so another option
        /// sets the enum instead.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object trueValue, System.Globalization.CultureInfo culture)
            => value is true ? trueValue : Binding.DoNothing;

        public object Convert(object value, Type targetType, object trueValue, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a boxed value of the same enum type, because a plain string
            // never compares equal.
            if (value is not null && value.GetType().IsEnum)
                return Equals(value, trueValue);

            return DependencyProperty.UnsetValue;
        }
    }
}
