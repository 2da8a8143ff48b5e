using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Model;
using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.ViewModels.Tabs.Tools;
using Point = System.Windows.Point;

namespace INPUT.Services
{
    public partial class RadDocumentManager : IRadDocumentManager
    {
        private int FindPageForPoint(PointF p)
        {
            // Converts to the WPF Point overload; float to double widening loses nothing.
            return FindPageForPoint(new Point(p.X, p.Y));
        }

        /// <summary>
        ///     Evaluates if all elements within a group share the same value for a specified font property, based on a comparison
        ///     type.
        /// </summary>
        /// <param name="items">The collection of diagram items to evaluate. Expected to contain RadDiagramItem elements.</param>
        /// <param name="fontComparisonType">The type of comparison to use (e.g., font size, font family, or both).</param>
        /// <returns>True if all valid diagram items in the collection share the same value for the specified comparison type.</returns>
        /// <exception cref="InvalidCastException">Thrown when an unsupported <see cref="FontComparisonType" /> is provided.</exception>
        private static bool AreAllGroupItemFontsIdentical(IReadOnlyList<object> items, FontComparisonType fontComparisonType)
        {
            // An empty or null list counts as all-identical.
            if (items == null || items.Count < 1) return true;

            // A list holding anything other than RadDiagramItem is treated as matching rather than
            // compared.
            if (items[0] is not RadDiagramItem selectedDropItem ||
                items.Any(static x => x is not RadDiagramItem))
                return true;

            // The first item is the reference; every item, including itself, is compared to it.
            var fontSize   = selectedDropItem.FontSize;
            var fontFamily = selectedDropItem.FontFamily;
            return fontComparisonType switch
                   {
                       FontComparisonType.FontSize => items.Cast<RadDiagramItem>()
                                                            .All(x => x.FontSize.Equals(fontSize)),
                       FontComparisonType.FontFamily => items.Cast<RadDiagramItem>()
                                                              .All(x => Equals(x.FontFamily, fontFamily)),
                       FontComparisonType.Both => items.Cast<RadDiagramItem>()
                                                        .All(x => x.FontSize.Equals(fontSize) &&
                                                                  Equals(x.FontFamily, fontFamily)),
                       _ => throw new InvalidCastException($"Unknown FontComparisonType: {fontComparisonType}")
                   };
        }

        /// <summary>
        ///     Gets a Boolean indication as to whether all diagram items of a group share the same font.
        /// </summary>
        /// <param name="group">The group whose diagram items are evaluated.</param>
        /// <param name="fontComparisonType">The type of comparison to use.</param>
        /// <returns>A Boolean indication.</returns>
        // ReSharper disable once UnusedMember.Local
        private static bool AreAllGroupItemFontsIdentical(IGroup group, FontComparisonType fontComparisonType)
        {
            // OfType already filters and casts, so Cast here changes nothing.
            return AreAllGroupItemFontsIdentical(
                                                 group.Items.OfType<RadDiagramItem>().Cast<RadDiagramItem>().ToList(),
                                                 fontComparisonType);
        }

        public int FindPageForPoint(Point p)
        {
            if (Editor == null) return -1;
            // Assumes all pages share one height. PageCount of zero makes this infinity or NaN,
            // and the int cast below then gives an undefined value.
            var pageHeight = Editor.Document.DesiredSize.Height / PageCount;
            // Both operands are truncated before dividing, so the page index is zero-based; with
            // pageHeight 1000, y 2500 gives page 2.
            return (int)p.Y / (int)pageHeight;
        }

        public void UpdateLinkedItemCoordinates(LinkedItem item)
        {
            var linkRangeStart =
                Editor?.Document.GetAnnotationMarkersOfType<HyperlinkRangeStart>()
                      .FirstOrDefault(x => x.Tag == item.HyperlinkId?.ToString());
            var linkRangeEnd =
                Editor?.Document.GetAnnotationMarkersOfType<HyperlinkRangeEnd>()
                      .FirstOrDefault(x => x.Tag == item.HyperlinkId?.ToString());
            // Coordinates stay unchanged unless both the start and end markers for this Id are
            // found.
            if (linkRangeStart != null && linkRangeEnd != null) item.Coordinates = GetHyperLinkBoundingBox(linkRangeStart, linkRangeEnd);
        }

        public void UpdateParagraphIds()
        {
            var source = FormattingSymbolLayoutBoxParagraphSpansOrderedByTop?.ToArray() ??
                         [];
            foreach (var paragraph in source)
            {
                // Every element of source passes this check, so each paragraph gets a fresh Tag on
                // every call and any shape anchored to its old Tag is moved to the new one.
                if (source.Any(x => ReferenceEquals(x, paragraph)))
                {
                    // Scan the list of Shapes to see if the current currentTag
                    // is in there and update the Shape with the new Tag
                    var currentTag = paragraph.Tag;
                    paragraph.Tag = Guid.NewGuid()
                                        .ToString();
                    // Read currentTag before overwriting paragraph.Tag; matching on the new value
                    // would leave shapes pointing at a Tag no paragraph carries.
                    foreach (var shapeAnchorInformation in AllShapeInfos.Where(x => x.RelatedSpanId == currentTag))
                        shapeAnchorInformation.RelatedSpanId = paragraph.Tag;
                }

                // Only reached when the branch above was skipped; guarantees every paragraph
                // leaves with a non-empty Tag before its location is recorded.
                if (string.IsNullOrEmpty(paragraph.Tag))
                    paragraph.Tag = Guid.NewGuid()
                                        .ToString();
                AddUpdateSpanLocation(paragraph, paragraph.LastLayoutBox.BoundingRectangle);
            }
        }

        public int GetDistanceToEndOfPage(Point point)
        {
            // int.MinValue marks "no editor or diagram" and cannot be a real distance.
            if (Editor == null || Diagram == null) return int.MinValue;
            var pageOffset = GetPageOffset(point);
            // The diagram's top margin is added because the point is in diagram space, which is
            // shifted down by that margin relative to the page.
            return (int)SectionDefaultPageSizeHeight + (int)Diagram.Margin.Top - pageOffset;
        }

        private EventHandler? _RefreshThumbnails;
        private EventHandler? _EditorDocumentContentChanged;
        private System.Windows.Controls.SelectionChangedEventHandler? _DiagramSelectionChanged;
        private EventHandler? _DiagramSizeChanged;

        public event EventHandler? RefreshThumbnails
        {
            add => _RefreshThumbnails += value;
            remove => _RefreshThumbnails -= value;
        }

        public event EventHandler? EditorDocumentContentChanged
        {
            add => _EditorDocumentContentChanged += value;
            remove => _EditorDocumentContentChanged -= value;
        }

        public event System.Windows.Controls.SelectionChangedEventHandler? DiagramSelectionChanged
        {
            add => _DiagramSelectionChanged += value;
            remove => _DiagramSelectionChanged -= value;
        }
    }
}
