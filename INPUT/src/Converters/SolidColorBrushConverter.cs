/*
 * Converts between SolidColorBrush and Color in both directions. A brush yields its Color, a Color
 * yields a new brush, and anything else yields null.
 */
using System.Windows;
using System.Windows.Media;

namespace INPUT.Converters;

public class SolidColorBrushConverter : MarkupValueConverter
{
    /// <summary>
    /// Convert delegates to ConvertBack because the mapping is symmetric. The branch depends only
    /// on the runtime type of value, not on targetType.
    /// </summary>
    public override object? Convert(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => ConvertBack(value, targetType, parameter, culture);

    public override object? ConvertBack(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is SolidColorBrush convert)
        {
            return convert.Color;
        }

        if (value is Color input)
        {
            return new SolidColorBrush(input);
        }

        return null;
    }
}
