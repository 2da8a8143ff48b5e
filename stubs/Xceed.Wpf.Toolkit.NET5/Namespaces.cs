// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; no API is added.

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
}
