/*
 * Builds a Rect from x, y, width and height, each rounded to a whole number.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    public class IntegerRectMultiValueConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly four IConvertible values are required; any other input leaves the target
            // unchanged.
            if (values is not [_, _, _, _] ||
                values.Any(x => x is not IConvertible))
                return Binding.DoNothing;

            // Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4; a negative
            // width or height makes the Rect constructor throw.
            var x = Math.Round(System.Convert.ToDouble(values[0], CultureInfo.InvariantCulture));
            var y = Math.Round(System.Convert.ToDouble(values[1], CultureInfo.InvariantCulture));
            var width = Math.Round(System.Convert.ToDouble(values[2], CultureInfo.InvariantCulture));
            var height = Math.Round(System.Convert.ToDouble(values[3], CultureInfo.InvariantCulture));

            return new Rect(x, y, width, height);
        }
    }
}
