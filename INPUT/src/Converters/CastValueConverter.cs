/*
 * Converts the value to the requested type in both directions, always with the invariant culture.
 */
using System.Windows.Data;
using System.Globalization;

namespace INPUT.Converters;

public class CastValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
    }
}
