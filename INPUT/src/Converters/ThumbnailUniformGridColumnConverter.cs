/*
 * Caps a column count at Maximum. With the default of 4, a count of 2 stays 2 and 7 becomes 4.
 */
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Diagnostics;

namespace INPUT.Converters;

[ValueConversion(typeof(int), typeof(int))]
public class ThumbnailUniformGridColumnConverter : MarkupValueConverter
{
    public int Maximum { get; init; } = 4;

    /// <summary>
    /// The value must be a boxed int, or the cast throws.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => Math.Min((int)value, Maximum);
}
