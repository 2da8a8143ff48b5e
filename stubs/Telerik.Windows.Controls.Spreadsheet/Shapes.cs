// Stand-in for Telerik UI for WPF's spreadsheet shape types (not served here) that the app names only in a using
// alias and a using static directive and uses no member of; each type holds none.

namespace Telerik.Windows.Documents.Spreadsheet.Model.Shapes
{
    public struct Point
    {
    }

    public static class ShapeGeometry
    {
    }
}
