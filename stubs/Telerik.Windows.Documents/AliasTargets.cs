// Stand-in for Telerik UI for WPF's document types (not served here) that the app names only in using aliases
// or using static directives and uses no member of; each type holds none.

namespace Telerik.Windows.Documents
{
    public class TextSelectionChangedEventArgs : System.EventArgs
    {
    }

    public static class ExportStreamConstants
    {
    }
}

namespace Telerik.Windows.Documents.Model
{
    public class PageSettings
    {
    }
}

namespace Telerik.Windows.Documents.Flow.Model
{
    public enum Vertical
    {
    }
}
