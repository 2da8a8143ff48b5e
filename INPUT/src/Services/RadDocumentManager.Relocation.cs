/*
 * Keeps diagram shapes, connections and groups vertically tied to the document spans they are
 * anchored to as the text layout moves those spans. AddUpdateSpanLocation records each tagged
 * span's layout rectangle under a lock. When a span first appears or its top changes, it calls
 * LayoutDiagrams, which moves the span's shapes, then connections, then the groups holding its
 * shapes. One SpanLocationChangedEventArgs is passed through all three steps, and the shape and
 * group steps may pull its NewTop upward when content would pass the page end, so later steps see
 * the adjusted top. Page-relative values come from GetPageOffset and FindPageForPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Tabs.Tools;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Xaml.Behaviors.Core;
using OpenCvSharp.Extensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Diagrams.Extensions;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Txt;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Spreadsheet.Utilities;
using Telerik.Windows.Documents.Version;
using Telerik.Windows.Documents.Flow.Layout;
using Telerik.Windows.Documents.Layout;
using Norderio.Partner.Api.Client.Transcription.Api;
using INPUT.Controls.TelerikExtensions;
using INPUT.Utilities;
using PageSettings = Telerik.Windows.Documents.Model.PageSettings;

namespace INPUT.Services
{
    public partial class RadDocumentManager : IRadDocumentManager
    {
        /// <summary>
        /// Compares the page-relative bottom of each span's parent layout box with y. This returns
        /// false when there is no editor.
        /// </summary>
        /// <summary>
        /// The shape's top when its anchor span starts at <paramref name="spanTop"/>: the span top plus the
        /// shape's recorded vertical offset.
        /// </summary>
        private double GetShapeVerticalPosition(IShape shape, double spanTop) =>
            spanTop + (AllShapeInfos.SingleOrDefault(x => ReferenceEquals(x.Shape, shape))?.YOffset ?? 0);

        private bool ExistsSpanWithBottomLowerOnPageThan(float y)
        {
            if (Editor == null) return false;
            return Editor.Document.EnumerateChildrenOfType<Span>().Any(p =>
            {
                // The bottom is taken from the span's parent layout box in document coordinates,
                // not from the span itself.
                var rectBottom     = p.Document.LayoutInternal.GetLayoutRectangle(p.Parent).Value.Bottom;
                // GetPageOffset folds the document Y into a page-relative offset. When Diagram is
                // null it returns int.MinValue, so every span then passes the comparison below.
                var rectBottomOnPage = GetPageOffset(new Point(0, rectBottom));
                return rectBottomOnPage < y;
            });
        }

        private void UpdateShapeBackground(RadDiagramShape shape)
        {
            // Only solid brushes are checked; gradient or image backgrounds are left alone.
            if (shape.Background is SolidColorBrush { Color: var c })
            {
                // Only exact white is replaced. The brush is changed in place rather than swapped,
                // and the thumbnail refresh is raised just for this case.
                if (c == Colors.White)
                {
                    ((SolidColorBrush)shape.Background).Color = Colors.Transparent;
                    _RefreshThumbnails?.Invoke(shape, EventArgs.Empty);
                }
            }
        }

        private void MoveToPositionOnCurrentPage(int clickedYLocation)
        {
            if (Editor == null) return;
            int offset = GetPageOffset(Editor.Document.CaretPosition.Location.ToPoint());
            // Despite its name, pageCount holds the caret's page index; the loop stops as soon as
            // the caret leaves that page.
            int pageCount = FindPageForPoint(Editor.Document.CaretPosition.Location.ToPoint());
            int startOffset = offset;
            
            // insertedLines holds the height one new paragraph adds, used as a one-line lookahead.
            // For example, with start offset 100, a first paragraph reaching 118 and a click at
            // 150: insertedLines is 18, 118+18<150 continues, 136+18=154 stops, leaving the caret
            // at 136.
            int insertedLines = 0;
            // we don't want to insert a page break which means moving to a new page
            while (offset + insertedLines < clickedYLocation
                   && FindPageForPoint(Editor.Document.CaretPosition.Location.ToPoint()) == pageCount)
            {
                Editor.InsertParagraph();
                offset = GetPageOffset(Editor.Document.CaretPosition.Location.ToPoint());
                // If the first insert adds no height, insertedLines stays 0 and is measured again
                // on the next pass.
                if (insertedLines == 0) // Assume that one of the new lines is high enough
                    insertedLines = offset - startOffset;
            }
        }

        private void AddUpdateSpanLocation(Span span, RectangleF newLocation)
        {
            lock (_SpanLocationDictionaryLock)
            {
                // Untagged spans are ignored, because locations are keyed by Tag; spans sharing a
                // Tag share one entry.
                if (span.Tag == null)
                    return;

                if (!_SpanLocationDictionary.ContainsKey(span.Tag))
                {
                    _SpanLocationDictionary.Add(span.Tag, newLocation);
                    // NaN marks that there is no previous top for a span seen for the first time.
                    LayoutDiagrams(span, new SpanLocationChangedEventArgs(double.NaN, newLocation.Top));
                    _DiagramSizeChanged?.Invoke(span, EventArgs.Empty);
                }
                else
                {
                    // Diagrams are laid out only when the top moves; changes to width, height or
                    // left are stored below without a relayout.
                    if (!newLocation.Top.Equals(_SpanLocationDictionary[span.Tag].Top))
                    {
                        var eventArgs = new SpanLocationChangedEventArgs(_SpanLocationDictionary[span.Tag].Top, newLocation.Top);
                        LayoutDiagrams(span, eventArgs);
                
                        _DiagramSizeChanged?.Invoke(span, EventArgs.Empty);
                    }
                    // The stored rectangle is replaced even when the top is unchanged, so the next
                    // comparison is against the latest layout.
                    _SpanLocationDictionary[span.Tag] = newLocation;
                }
            }
        }

        private void LayoutDiagrams(Span span, SpanLocationChangedEventArgs spanLocationChangedEventArgs)
        {
            // Shapes go first, and the shapes they move are handed to RelocateGroups so those
            // shapes are not moved twice. NewTop in the args may already have been shifted by this
            // call when the next steps read it.
            var relocatedShapes = RelocateShapes(span, spanLocationChangedEventArgs);

            RelocateConnections(span, spanLocationChangedEventArgs);

            RelocateGroups(span, spanLocationChangedEventArgs, relocatedShapes);

            Editor?.Focus();
        }

        /// <summary>
        /// Gets the offset of a point on the page it is located on
        /// </summary>
        /// <param name="point">the point in px</param>
        /// <returns>The offset of the point in px. If there's no editor or no diagram, returns int.MinValue</returns>
        private int GetPageOffset(Point point)
        {
            if (Editor == null)
                return int.MinValue;

            if (Diagram != null)
                return ((int)point.Y) % ((int)SectionDefaultPageSizeHeight + (int)Diagram.Margin.Top);

            return int.MinValue;
        }

        private List<IShape> RelocateShapes(Span span, SpanLocationChangedEventArgs spanLocationChangedEventArgs)
        {
            var relocatedShapes = new List<IShape>();

            var pageOfChangedSpan = FindPageForPoint(new Point(0, spanLocationChangedEventArgs.NewTop));

            // Shapes belonging to this span are found through AllShapeInfos by RelatedSpanId; with
            // no Diagram the loop runs over an empty array.
            foreach (var shape in ((IGraph)Diagram)?.Shapes.Where(s => AllShapeInfos.Any(x => ReferenceEquals(x.Shape, s) && x.RelatedSpanId == span.Tag)) ?? Array.Empty<IShape>())
            {
                if (AllShapeInfos.SingleOrDefault(x => ReferenceEquals(x.Shape, shape)) is not { } shapeInfo)
                    continue;

                // The distance is recomputed for each shape because an earlier shape may already
                // have moved NewTop up.
                var distanceToSpanEndOnPage = GetDistanceToEndOfPage(new Point(0, spanLocationChangedEventArgs.NewTop));
                // If the shape's offset plus height would run past the page end, NewTop is raised
                // so the shape's bottom ends 1 px above it. For example, with distance 50, height
                // 40 and offset 20, NewTop changes by 50-40-20-1 = -11.
                if (shape.Bounds.Height + shapeInfo.YOffset > distanceToSpanEndOnPage)
                    spanLocationChangedEventArgs.NewTop += distanceToSpanEndOnPage - shape.Bounds.Height - shapeInfo.YOffset - 1;

                var newTop = GetShapeVerticalPosition(shape, spanLocationChangedEventArgs.NewTop);
                var newPosition = shape.Position;
                // Shapes already in place are skipped and are not reported as relocated, so
                // RelocateGroups may still process them.
                if (newTop.Equals(newPosition.Y))
                    continue;

                newPosition = shape.Position;
                newPosition.Y = newTop;
                // If the target would fall on a later page than the span, and the shape's current
                // Y is within 5 px of the target, the shape is pinned 1 px above the page end
                // instead.
                if (FindPageForPoint(newPosition.ToPointF()) > pageOfChangedSpan)
                {
                    newPosition = shape.Position;
                    if (Math.Abs(newPosition.Y - newTop) < 5)
                        newTop = spanLocationChangedEventArgs.NewTop + distanceToSpanEndOnPage - shape.Bounds.Height - 1;
                }

                var position = shape.Position;
                position.Y = newTop;
                shape.MoveToPosition(position);
                relocatedShapes.Add(shape);
            }

            return relocatedShapes;
        }

        private void RelocateGroups(object sender, SpanLocationChangedEventArgs spanLocationChangedEventArgs,
            List<IShape> relocatedShapes)
        {
            var movedSpan      = (Span)sender;

            // we should move the shapes that are bound to a connection with any shapes belonging to the moved span
            var groupsToMove = new List<IGroup>();
            // Each distinct parent group of a shape anchored to the span is handled once. Here
            // tags are matched by reference, whereas RelocateShapes matches them with ==.
            groupsToMove.AddRange(AllShapeInfos.Where(x => ReferenceEquals(x.RelatedSpanId, movedSpan.Tag)).Select(x => x.Shape).Select(x => x.ParentGroup).Distinct());
            foreach (var groupToMove in groupsToMove)
            {
                var bound = groupToMove.GetBounds();

                var pageOfChangedSpan = FindPageForPoint(new Point(0, spanLocationChangedEventArgs.NewTop));

                var shapesInGroup = groupToMove.Items.Where(x => x is Telerik.Windows.Diagrams.Core.IShape);
                var connectionsInGroup = groupToMove.Items.Where(x => x is Telerik.Windows.Diagrams.Core.IConnection);
                var distanceToSpanEndOnPage = GetDistanceToEndOfPage(new Point(0, spanLocationChangedEventArgs.NewTop));
                // The group is kept on the page in the same way as single shapes, using its bounds
                // and the smallest vertical offset of its members.
                var minOffset = groupToMove.GetMinVerticalOffset(AllShapeInfos, AllConnectionInfos);
                if (bound.Height + minOffset > distanceToSpanEndOnPage)
                    spanLocationChangedEventArgs.NewTop += distanceToSpanEndOnPage - bound.Height - minOffset - 1;

                // first we re-layout all the shapes in the group
                foreach (var shape in shapesInGroup.Cast<Telerik.Windows.Diagrams.Core.IShape>().Where(x => !relocatedShapes.Contains(x)))
                {
                    var newTop = GetShapeVerticalPosition(shape, spanLocationChangedEventArgs.NewTop);
                    var newPosition = shape.Position;
                    if (newTop.Equals(newPosition.Y))
                        continue;

                    newPosition = shape.Position;
                    newPosition.Y = newTop;
                    if (FindPageForPoint(newPosition.ToPointF()) > pageOfChangedSpan)
                    {
                        newPosition = shape.Position;
                        if (Math.Abs(newPosition.Y - newTop) < 5)
                            newTop = spanLocationChangedEventArgs.NewTop + distanceToSpanEndOnPage - shape.Bounds.Height - 1;
                    }

                    var position = shape.Position;
                    position.Y = newTop;
                    shape.MoveToPosition(position);
                }

                // then we deal with the anchored connections
                foreach (var connectionToMove in connectionsInGroup)
                {
                    if (connectionToMove is not Telerik.Windows.Diagrams.Core.IConnection connection)
                        continue;

                    // The item is cast to RadDiagramConnection, because AllConnectionInfos stores
                    // that type and is matched by reference.
                    var anchoredConnection = (RadDiagramConnection)connectionToMove;

                    var connectionInfo = AllConnectionInfos.SingleOrDefault(x => ReferenceEquals(x.Connection, anchoredConnection));
                    if (connectionInfo == null)
                        continue;

                    var pointStart = anchoredConnection.StartPoint;
                    // Both endpoints keep their X; each Y is rebuilt from NewTop plus the
                    // connection's stored start or end difference plus the page-spacing offset.
                    pointStart.Y = spanLocationChangedEventArgs.NewTop;

                    var pointEnd = anchoredConnection.EndPoint;
                    pointEnd.Y = spanLocationChangedEventArgs.NewTop;

                    pointStart.Y += connectionInfo.StartDifference + GetOffsetForConnection(pointStart);
                    pointEnd.Y += connectionInfo.EndDifference + GetOffsetForConnection(pointEnd);

                    connection.MoveToPosition(pointStart, pointEnd);
                }
            }
        }

        private float GetOffsetForConnection(Point newPoint)
        {
            // The offset grows with the page index: if RadDocumentPageSpacing were 20, a point on
            // page 2 would gain 40.
            var page = FindPageForPoint(newPoint);
            return page * RadDocumentPageSpacing;
        }
    }
}
