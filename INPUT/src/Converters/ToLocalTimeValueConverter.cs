/*
 * Converts DateTime and DateTimeOffset values to local time and passes any other value through
 * unchanged.
 */
using System.Globalization;

namespace INPUT.Converters;

public class ToLocalTimeValueConverter : MarkupValueConverter
{
    /// <summary>
    /// A DateTime with Kind Unspecified is treated as UTC.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch
    {
        DateTime dateTime => dateTime.ToLocalTime(),
        DateTimeOffset dateTimeOffset => dateTimeOffset.ToLocalTime(),
        _ => value,
    };
}
