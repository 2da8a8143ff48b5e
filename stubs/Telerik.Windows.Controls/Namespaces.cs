// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; no API is added.

namespace Telerik.Windows.Controls.ColorPicker
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Docking.CommandButtons
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Input
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Map
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Navigation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Wizard
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    internal static class NamespaceMarker
    {
    }
}
