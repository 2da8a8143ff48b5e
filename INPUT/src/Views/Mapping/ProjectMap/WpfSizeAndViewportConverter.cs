using INPUT.Converters;
using System.Globalization;
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Requires height, width, top offset, and source rect
/// </summary>
public class WpfSizeAndViewportConverter : MarkupMultiValueConverter
{
    /// <summary>
    /// Expects height, width, top offset and a non-empty Rect in that order; the top offset is the
    /// toolbar height, which the clip renderer takes off the height.
    /// </summary>
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => 
        values?.Length == 4 && values[0] is double height && values[1] is double width && values[2] is double topOffset &&
        values[3] is Rect rect && rect != Rect.Empty ?
        new WpfSizeAndViewport(new Windows.Foundation.Size(width, height), topOffset, new Windows.Foundation.Rect(rect.X, rect.Y, rect.Width, rect.Height))
        : DependencyProperty.UnsetValue;
}
