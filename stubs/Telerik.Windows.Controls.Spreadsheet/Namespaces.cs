// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; no API is added.

namespace Telerik.Windows.Controls.Spreadsheet
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Expressions.Functions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Formatting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model.Drawing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model.Shapes.Geometries
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Spreadsheet.Utilities
{
    internal static class NamespaceMarker
    {
    }
}
