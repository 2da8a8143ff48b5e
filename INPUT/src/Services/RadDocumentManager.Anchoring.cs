/*
 * Ties diagram shapes and connections to text spans in the editor's document, and gives the first
 * section a page-number footer. When the editor loads, the anchor records are rebuilt first and
 * the footer is added after. The rebuild takes each diagram group, finds one span for the group's
 * first item, and anchors every other item of that group to the same span. A record stores the
 * item's offset from the top of that span's first layout box. SetInitialParagraphTag gives the
 * topmost paragraph span a new GUID tag when it has none.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Tabs.Tools;

using System.Linq;
using System.Windows;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Model;

using Point = System.Windows.Point;
using RectangleF = Telerik.Windows.Documents.Model.RectangleF;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager
{
    /// <summary>
    /// Only a RadDiagramShape gets a record; other shapes return the given span unchanged. Offsets
    /// are the shape's top-left minus the span's first box top-left, so a shape at (120, 340) over
    /// a box at (100, 300) stores 20 and 40. The span is returned so the caller can reuse it for
    /// the rest of a group.
    /// </summary>
    private Span? AnchorShape(IShape shape, Span? spanToAnchorTo = default)
    {
        switch (shape)
        {
            case RadDiagramShape radShape:
            {
                float relativeX = default;
                ShapeAnchorInformation? anchorInfo = default;
                var point = new Point(radShape.X, radShape.Y);

                if (spanToAnchorTo == null)
                {
                    spanToAnchorTo = FindNearestSpan(point);
                }

                // No nearby span means no record, and null is returned.
                if (spanToAnchorTo == null)
                {
                    break;
                }

                float relativeY = (float)point.Y - spanToAnchorTo.FirstLayoutBox.BoundingRectangle.Top;

                relativeX = (float)point.X - spanToAnchorTo.FirstLayoutBox.BoundingRectangle.Left;

                anchorInfo = new ShapeAnchorInformation(spanToAnchorTo.Tag, shape, relativeX, relativeY);

                AllShapeInfos.Add(anchorInfo);
                break;
            }
        }

        return spanToAnchorTo;
    }
    private void AddFooter()
    {
        if (Editor is null)
        {
            return;
        }

        // A footer is added only when no section has one. With zero sections All is true, so a
        // section is created first and First() below cannot fail.
        if (Editor.Document.Sections.All(x => x.Footers.IsEmpty))
        {
            if (Editor.Document.Sections.Any() is false)
            {
                Editor.Document.Sections.Add(new Section());
            }

            var footer = new Footer
            {
                Body = GetDocumentWithPageField()
            };
            Editor.UpdateFooter(Editor.Document.Sections.First(), HeaderFooterType.Default, footer);
        }
    }

    private void EditorOnLoaded(object sender, RoutedEventArgs e)
    {
        ReAnchorShapesAndConnections();
        AddFooter();
    }
    /// <summary>
    /// The box runs from the start's first box left edge to the end's first box left edge, using
    /// the start's top and height; X 50 and 130 give width 80.
    /// </summary>
    private static RectangleF GetHyperLinkBoundingBox(HyperlinkRangeStart start, HyperlinkRangeEnd end)
    {
        float selectionStart = start.FirstLayoutBox.BoundingRectangle.X,
              selectionEnd,
              top = start.FirstLayoutBox.BoundingRectangle.Y,
              height = start.FirstLayoutBox.BoundingRectangle.Height;
        selectionEnd = end.FirstLayoutBox.BoundingRectangle.X;
        float width = selectionEnd - selectionStart;
        return new RectangleF(selectionStart, top, width, height);
    }
    private static RadDocument GetDocumentWithPageField()
    {
        RadDocument result = new RadDocument();
        Section section = new Section
        {
            Tag = "PageNumber"
        };
        Paragraph paragraph = new Paragraph();

        section.Blocks.Add(paragraph);

        result.Sections.Add(section);

        // The document is laid out and the caret moved to its start so the page field goes into
        // the empty paragraph; UpdateAllFields then shows the field's result rather than its code.
        result.MeasureAndArrangeInDefaultSize();
        result.CaretPosition.MoveToFirstPositionInDocument();
        RadDocumentEditor documentEditor = new RadDocumentEditor(result);
        documentEditor.InsertField(new PageField());
        documentEditor.UpdateAllFields(FieldDisplayMode.Result);
        return result;
    }
    /// <summary>
    /// Only the vertical offsets of the start and end points are kept, measured from the top of the
    /// span's first box. A box top of 300 with Y values 320 and 410 stores 20 and 110.
    /// </summary>
    private Span? AnchorConnection(IConnection connection, Span? spanToAnchorTo = default)
    {
        switch (connection)
        {
            case RadDiagramConnection radConnection:
            {
                float relativeStartY = default, relativeEndY = default;
                ConnectionAnchorInformation? anchorInfo = default;
                if (spanToAnchorTo is null)
                {
                    spanToAnchorTo = FindNearestSpan(connection.StartPoint);
                }

                if (spanToAnchorTo is null)
                {
                    break;
                }

                var startPoint = connection.StartPoint;
                relativeStartY = (float)startPoint.Y - spanToAnchorTo.FirstLayoutBox.BoundingRectangle.Top;
                var endPoint = connection.EndPoint;
                relativeEndY = (float)endPoint.Y - spanToAnchorTo.FirstLayoutBox.BoundingRectangle.Top;

                anchorInfo = new ConnectionAnchorInformation(spanToAnchorTo.Tag, connection, relativeStartY, relativeEndY);
                AllConnectionInfos.Add(anchorInfo);
                break;
            }
        }

        return spanToAnchorTo;
    }
    private void ReAnchorShapesAndConnections()
    {
        // The lists are cleared here, so the lookups below only find records added by earlier
        // groups in this same pass. SingleOrDefault throws if two records match.
        AllShapeInfos.Clear();
        AllConnectionInfos.Clear();
        if (!DiagramHasItems)
        {
            return;
        }

        foreach (var group in DiagramGroups)
        {
            Span? anchorSpan;
            if (group.First() is IConnection connection)
            {
                var connectionToAnchorInfo = AllConnectionInfos.SingleOrDefault(x => x.RelatedShapeId == connection.Id);
                anchorSpan = connectionToAnchorInfo is null ? AnchorConnection(group.First() as IConnection) : AllParagraphs.SingleOrDefault(x => x.Tag == connectionToAnchorInfo.RelatedSpanId);
                // Skip(1) avoids anchoring the first connection twice.
                group.Where(x => x is IConnection).Skip(1).ForEach(x => AnchorConnection(x as IConnection, anchorSpan));
                group.Where(x => x is IShape).ForEach(x => AnchorShape(x as IShape, anchorSpan));
            }
            else
            {
                var shapeToAnchorInfo = AllShapeInfos.SingleOrDefault(x => x.RelatedShapeId == group.First().Id);
                anchorSpan = shapeToAnchorInfo is null ? AnchorShape(group.First() as IShape) : AllParagraphs.SingleOrDefault(x => x.Tag == shapeToAnchorInfo.RelatedSpanId);
                group.Where(x => x is IShape).Skip(1).ForEach(x => AnchorShape(x as IShape, anchorSpan));
                group.Where(x => x is IConnection).ForEach(x => AnchorConnection(x as IConnection, anchorSpan));
            }

            // Backgrounds update only after anchoring. The cast throws for any IShape that is not
            // a RadDiagramShape.
            group.Where(x => x is IShape).ForEach(y => UpdateShapeBackground((RadDiagramShape)y));
        }
    }
    private void SetInitialParagraphTag()
    {
        RectangleF lastLocation = default;
        // A null sequence becomes an empty array.
        var orderedSpans = FormattingSymbolLayoutBoxParagraphSpansOrderedByTop?.ToArray() ?? [];
        var firstParagraph = orderedSpans.FirstOrDefault();
        // An already tagged first span is left as is, and its location is not updated.
        if (string.IsNullOrEmpty(firstParagraph?.Tag) && orderedSpans.Any())
        {
            var span = orderedSpans.First();
            span.Tag = Guid.NewGuid().ToString();
            lastLocation = orderedSpans.First().LastLayoutBox.BoundingRectangle;
            AddUpdateSpanLocation(span, lastLocation);
        }
    }
}
