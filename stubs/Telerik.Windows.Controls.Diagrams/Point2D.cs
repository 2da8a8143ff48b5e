// Stand-in for Telerik UI for WPF's diagram geometry (not served here): the app names Point2D only in a using
// alias and uses none of its members, so the type holds none.

namespace Telerik.Windows.Diagrams.Core
{
    public struct Point2D
    {
    }
}
