/*
 * Extension helpers for Telerik diagrams and rich-text documents: listing a diagram's items,
 * converting points, placing a connection by its endpoints, finding a group's smallest anchored
 * vertical offset, and measuring how far down a document's laid-out content reaches. The document
 * measurement reads layout boxes, so it expects the document to be laid out.
 */
using System.Windows;
using INPUT.Models;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;

namespace INPUT.Services;

public static class RadDocumentMixins
{
    /// <summary>
    /// The shapes of the diagram followed by its connections.
    /// </summary>
    public static IEnumerable<IDiagramItem> DiagramItems(this IGraph diagram) =>
        diagram.Shapes.Cast<IDiagramItem>().Concat(diagram.Connections);

    /// <summary>
    /// Narrows each coordinate from double to float, which loses precision.
    /// </summary>
    public static PointF ToPointF(this Point point) => new((float)point.X, (float)point.Y);

    public static void MoveToPosition(this IConnection connection, Point startPoint, Point endPoint)
    {
        connection.StartPoint = startPoint;
        connection.EndPoint = endPoint;
    }

    /// <summary>
    /// The smallest recorded vertical offset among the group's anchored shapes and connections, or 0
    /// when none of them is anchored.
    /// </summary>
    internal static double GetMinVerticalOffset(this IGroup group,
        IEnumerable<ShapeAnchorInformation> shapeInfos,
        IEnumerable<ConnectionAnchorInformation> connectionInfos)
    {
        // Each connection contributes the smaller of its start and end differences; for example, a
        // shape at 12 and a connection at 8 and 20 yield 12 and 8, so the result is 8.
        var offsets = shapeInfos.Where(x => group.Items.Contains(x.Shape)).Select(x => x.YOffset)
            .Concat(connectionInfos.Where(x => group.Items.Contains(x.Connection))
                .Select(x => Math.Min(x.StartDifference, x.EndDifference)))
            .ToList();
        // Min throws on an empty sequence, which is why the count is checked first.
        return offsets.Count == 0 ? 0 : offsets.Min();
    }

    public static float GetLastYPosition(this RadDocument document)
    {
        var lastItems = document.EnumerateChildrenOfType<DocumentElement>().LastOrDefault();
        // The bottom of the last element's last layout box sets a floor for every paragraph's
        // value.
        float lastItemYPos = lastItems is null ? 0 : lastItems.GetAssociatedLayoutBoxes().Last().BoundingRectangle.Bottom;
        float yPos = 0f;
        foreach (Section section in document.Sections)
        {
            foreach (Block block in section.Blocks)
            {
                if (block is Paragraph paragraph)
                {
                    List<ImageInline> images = [.. paragraph.Inlines.OfType<ImageInline>()];

                    float imageLayoutBoxes = images.Count == 0
                        ? 0
                        : images.Max(x => x.GetAssociatedLayoutBoxes().Last().BoundingRectangle.Bottom);

                    List<FloatingImageBlock> floatingImages = [.. paragraph.Inlines.OfType<FloatingImageBlock>()];

                    float floatingImageBoundingRectangle = floatingImages.Count == 0
                        ? 0
                        : floatingImages.Max(x => x.GetAssociatedLayoutBoxes().Last().BoundingRectangle.Bottom);

                    // For example, a last-element bottom of 300 and an inline image bottom of 420
                    // give 420; if the document has no paragraph, yPos stays 0.
                    yPos = Math.Max(yPos, Math.Max(lastItemYPos, Math.Max(imageLayoutBoxes, floatingImageBoundingRectangle)));
                }
            }
        }

        return yPos;
    }
}
