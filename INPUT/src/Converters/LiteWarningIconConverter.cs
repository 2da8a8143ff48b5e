/*
 * Scales a bound double to 70 percent, so 20 becomes 14. Null throws, and a value that is not a
 * boxed double fails the cast.
 */
using System.Globalization;

namespace INPUT.Converters;

public class LiteWarningIconConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        ArgumentNullException.ThrowIfNull(value, nameof(value));
        return (double)value * 0.7;
    }
}
