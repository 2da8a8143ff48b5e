/*
 * Reports whether a point lies in the top margin of its page, treating the document as
 * default-size pages stacked vertically.
 */
using System.Windows;
using Telerik.Windows.Documents.Model;

namespace INPUT.Utilities;
internal static class PointExtensions
{
    public static bool IsInTopMargin(this Point p, RadDocument document) => p.Y % document.SectionDefaultPageSize.Height <= document.SectionDefaultPageMargin.Top;
}
