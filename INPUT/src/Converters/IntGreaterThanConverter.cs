/*
 * Tells whether the bound value, read as an int in the binding culture, exceeds the integer
 * parameter.
 */
using System.Globalization;

namespace INPUT.Converters
{
    public class IntGreaterThanConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => System.Convert.ToInt32(value, culture) > System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
    }
}
