/*
 * Holds a map's size, toolbar height and viewport as one value, and turns two bound doubles into a
 * WPF Size.
 */
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap;

public record WpfSizeAndViewport(Windows.Foundation.Size Size, double ToolbarHeight, Windows.Foundation.Rect Viewport)
{
    public static WpfSizeAndViewport Empty => new(Windows.Foundation.Size.Empty, 0, Windows.Foundation.Rect.Empty);
}

public class WpfSizeConverter : INPUT.Converters.MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
    {
        // Expects exactly two values, width then height, both doubles. Any other input returns
        // UnsetValue, so the binding uses its fallback value.
        if (values is { Length: 2 } && values[0] is double value1 && values[1] is double height)
        {
            return new Size(value1, height);
        }

        return System.Windows.DependencyProperty.UnsetValue;
    }
}
