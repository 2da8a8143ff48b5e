// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; the docking controls
// namespace also holds the one extension method an app file calls.

namespace Xceed.Wpf.Toolkit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.AvalonDock
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    internal static class NamespaceMarker
    {
    }

    /// <summary>Visual tree helpers of the docking library that app files call.</summary>
    public static class Extentions
    {
        /// <summary>The topmost ancestor of <paramref name="initial"/> in the visual tree (itself if it has none).</summary>
        public static System.Windows.DependencyObject FindVisualTreeRoot(this System.Windows.DependencyObject initial)
        {
            System.Windows.DependencyObject current = initial;
            System.Windows.DependencyObject result = initial;
            while (current != null)
            {
                result = current;
                current = current is System.Windows.Media.Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? System.Windows.Media.VisualTreeHelper.GetParent(current)
                    : System.Windows.LogicalTreeHelper.GetParent(current);
            }
            return result;
        }
    }
}
