/*
 * Divides the first bound value by the second as doubles, converting each with the invariant
 * culture.
 */
using System.Globalization;
using System.Linq;
using System.Windows;

namespace INPUT.Converters
{
    public class DivideMultiValueConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The result stays unset while a binding is unresolved or the count isn't two. A zero
            // divisor yields Infinity or NaN instead of throwing.
            if (values.Length != 2 || values.Any(x => Equals(x, DependencyProperty.UnsetValue)))
                return DependencyProperty.UnsetValue;

            return System.Convert.ToDouble(values[0], CultureInfo.InvariantCulture)
                   / System.Convert.ToDouble(values[1], CultureInfo.InvariantCulture);
        }
    }
}
