/*
 * Computes offsets that keep a toolbar tray inside a diagram. Each converter reads its values in
 * order as a diagram, a grid and a tray, and finds the grid's origin in diagram coordinates. It
 * returns a shift that pulls the tray back inside the diagram. It returns 0 when the tray already
 * fits or a value has the wrong type.
 */
namespace INPUT.Converters;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;

public class OstHorizontalPositionConverter : MarkupMultiValueConverter
{
    public override object? Convert(
        object?[] values,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        ArgumentNullException.ThrowIfNull(values, nameof(values));

        var value = 0.0;

        if (values[0] is RadDiagram diagram
            && values[1] is Grid grid
            && values[2] is ToolBarTray toolbarTray
            && grid.TranslatePoint(new Point(0, 0), diagram) is { } position)
        {
            // Example: diagram width 800, grid at X 700 and tray width 150 give 850 > 800, so the
            // shift is 800 - 700 - 150 = -50.
            if (position.X + toolbarTray.ActualWidth > diagram.ActualWidth)
            {
                value = diagram.ActualWidth - position.X - toolbarTray.ActualWidth;
            }
            else if (position.X < 0)
            {
                // A grid that starts left of the diagram is pushed right by its overhang; overflow
                // past the far edge is checked first and takes priority.
                value = -position.X;
            }
        }

        return value;
    }
}
[ExcludeFromCodeCoverage]
public class OstVerticalPositionConverter : MarkupMultiValueConverter
{
    /// <summary>
    /// The vertical counterpart of <see cref="OstHorizontalPositionConverter"/>: shifts the tray
    /// so it stays within the diagram's height.
    /// </summary>
    public override object? Convert(
        object?[] values,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        ArgumentNullException.ThrowIfNull(values, nameof(values));
        var value = 0.0;
        if (values[0] is RadDiagram diagram
            && values[1] is Grid grid
            && values[2] is ToolBarTray toolbarTray
            && grid.TranslatePoint(new Point(0, 0), diagram) is { } position)
        {
            // Same rule on the vertical axis, using heights and the grid's Y position.
            if (position.Y + toolbarTray.ActualHeight > diagram.ActualHeight)
            {
                value = diagram.ActualHeight - position.Y - toolbarTray.ActualHeight;
            }
            else if (position.Y < 0)
            {
                value = -position.Y;
            }
        }
        return value;
    }
}
