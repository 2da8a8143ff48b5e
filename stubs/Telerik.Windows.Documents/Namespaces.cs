// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; no API is added.

namespace Telerik.Windows.Documents.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Common.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Common.TelerikTypefaceExplorerService.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Txt
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Tables
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Flow.FormatProviders.Docx
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Flow.Layout
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.FormatProviders.OpenXml
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Media
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Version
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.RichTextBox.Commands
{
    internal static class NamespaceMarker
    {
    }
}

