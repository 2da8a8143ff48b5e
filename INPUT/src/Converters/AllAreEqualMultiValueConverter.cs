/*
 * Returns true when every element equals the first, and null when the array is null; an empty
 * array gives true.
 */
using System.Globalization;
namespace INPUT.Converters;

public class AllAreEqualMultiValueConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        return values?.All(x => object.Equals(values[0], x));
    }
}
