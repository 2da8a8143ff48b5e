/*
 * Returns the reciprocal of the bound number; zero yields positive infinity rather than an
 * exception.
 */
using System.Globalization;

namespace INPUT.Converters
{
    public class InverseScaleConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => 1.0 / System.Convert.ToDouble(value, culture);
    }
}
