/*
 * One-way binding converter that formats an integer UTC offset with
 * DateTimeHelper.FormatUtcOffset; a non-integer value is passed on as null.
 */
using System.Globalization;
using System.Windows.Data;
using INPUT.Lib.Utilities;

namespace INPUT.Converters;

public class UtcOffsetDisplayConverter : IValueConverter
{
    public object? Convert( object? value, Type targetType, object? parameter, CultureInfo culture )
    {
        return DateTimeHelper.FormatUtcOffset( value as int? );
    }
    public object ConvertBack( object? value, Type targetType, object? parameter, CultureInfo culture )
    {
        // Converting back is not supported.
        throw new NotSupportedException();
    }
}
