using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace INPUT.Controls;

/// <summary>
/// Helpers for dealing with different panel.
/// </summary>
internal static class PanelHelper
{
    /// <summary>
    /// Gets the panel orientation.
    /// </summary>
    /// <param name="panel">The panel.</param>
    internal static Orientation GetPanelOrientation(this Panel panel)
    {
        // Checks each known panel type in turn; anything else is treated as vertical.
        if (panel is StackPanel)
        {
            return ((StackPanel)panel).Orientation;
        }
        else if (panel is VirtualizingStackPanel )
        {
            return ((VirtualizingStackPanel)panel).Orientation;
        }
        else if (panel is VirtualizingWrapPanel)
        {
            return ((VirtualizingWrapPanel)panel).Orientation;
        }
        else if (panel is RadWrapPanel)
        {
            return ((RadWrapPanel)panel).Orientation;
        }
        return Orientation.Vertical;
    }

    /// <summary>
    /// Gets the parent of the specified type.
    /// </summary>
    /// <param name="element">The element.</param>
    internal static T GetParent<T>(this DependencyObject element)
        where T : FrameworkElement
    {
        // Walks up from the element to the nearest ancestor of type T, as found by the Telerik
        // ParentOfType extension.
        return element.ParentOfType<T>();
    }
}
