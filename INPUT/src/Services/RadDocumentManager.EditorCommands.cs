/*
 * Runs editor and diagram commands for a document that pairs a rich-text editor with a main
 * diagram and a drawing diagram. FireImageEvent compares the current paragraphs with the snapshot
 * kept in _PreviousParagraphs, records span positions in _SpanLocationDictionary, and then
 * re-anchors shapes and connections tied to spans. ExportDiagramPage writes one page-high slice of
 * the diagram to a PNG file. The remaining methods group or remove diagram shapes and move the
 * editor caret.
 */
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager {
    public void ClearDiagramSelection() {
        // Nothing is cleared unless both diagrams exist.
        if (Diagram == null || DrawingDiagram == null) return;

        Diagram.SelectedItem = null;
        DrawingDiagram.SelectedItem = null;
        Diagram.DeselectAll();
        DrawingDiagram.DeselectAll();
    }

    public void AddNewPage() {
        Editor?.Document.CaretPosition.MoveToFirstPositionOnNextPage();
        (Editor as IDocumentEditor)?.InsertSectionBreak(SectionBreakType.NextPage);
    }

    public void ExportDiagramPage(string? tempFileDirectory, int page, double pageHeight, double dpi) {
        // 300/96 is about 3.125, so a dpi of 96 exports at 300.
        double multiplier = 300 / 96.0;

        var encoder = new PngBitmapEncoder();

        using var mainStream = File.Open($"{tempFileDirectory}\\page{page + 1}.png", FileMode.Create);
        // The slice top is page * (pageHeight + spacing): page 2 with height 1000 and spacing 20
        // starts at 2040 and is saved as page3.png.
        Diagram?.ExportToImage(mainStream, encoder,
            new Rect(0, page * pageHeight + page * RadDocumentPageSpacing, Diagram.Width, pageHeight),
            new Size(Diagram.Width, pageHeight), dpi: dpi * multiplier);
    }

    public void MoveToFirstPositionOnNextPage() {
        if (Editor == null) return;

        int startPage = FindPageForPoint(Editor.Document.CaretPosition.Location);
        Editor.Document.CaretPosition.MoveToFirstPositionOnNextPage();
        int nextPage = FindPageForPoint(Editor.Document.CaretPosition.Location);
        // If the caret move did not reach a later page, for example on the last page, paragraphs
        // are inserted until the caret lands beyond startPage.
        while (nextPage < startPage + 1) {
            Editor.InsertParagraph();
            nextPage = FindPageForPoint(Editor.Document.CaretPosition.Location);
        }

        (Editor as IDocumentEditor)?.InsertParagraph();
    }

    public void FireImageEvent() {
        int total = AllParagraphs.Count();
        int previous = _PreviousParagraphs.Count();
        // Growth is detected by count only, and new paragraphs are found by Tags missing from the
        // snapshot.
        if (total > previous) {
            UpdateParagraphIds();

            List<Span> newSpans = AllParagraphs
                .Where(x => !_PreviousParagraphs.Select(y => y.Tag).Contains(x.Tag)).ToList();
            // If only one untagged span is found, the spans that follow it are treated as new up
            // to the count difference. With 5 before, 8 now and the new span at index 2, the spans
            // at indexes 3 and 4 are added.
            if (newSpans.Count == 1) {
                int index = AllParagraphs.ToList().IndexOf(newSpans.First());
                int length = AllParagraphs.Count() - _PreviousParagraphs.Count;
                newSpans.AddRange(AllParagraphs.Skip(index + 1).Take(length - 1));
            }

            // If the count grew but no Tag was missing, the last paragraph is treated as the new
            // one.
            if (newSpans.Count == 0) newSpans = [AllParagraphs.Last()];

            foreach (var span in AllParagraphs)
                AddUpdateSpanLocation(span, span.FirstLayoutBox.BoundingRectangle);


            // New spans get a fresh Guid Tag and are located by their last layout box, while
            // existing spans use their first layout box.
            foreach (var span in newSpans) {
                span.Tag = Guid.NewGuid().ToString();
                AddUpdateSpanLocation(span, span.LastLayoutBox.BoundingRectangle);
            }
        } else if (AllParagraphs.Count() < _PreviousParagraphs.Count) {
            foreach (var span in AllParagraphs)
                AddUpdateSpanLocation(span, span.FirstLayoutBox.BoundingRectangle);

            foreach (var oldSpan in _PreviousParagraphs.Where(x =>
                         !AllParagraphs.Select(y => y.Tag).Contains(x.Tag)).ToList()) {
                if (oldSpan.Tag is null) continue;

                if (!_SpanLocationDictionary.ContainsKey(oldSpan.Tag)) continue;

                var spanBoundBox = _SpanLocationDictionary[oldSpan.Tag];
                // The stored box is moved up by its own height before the last update. Its Tag is
                // then removed from the dictionary.
                var shiftedBoundBox = new RectangleF(spanBoundBox.Left, spanBoundBox.Y - spanBoundBox.Height,
                    spanBoundBox.Width,
                    spanBoundBox.Height);
                AddUpdateSpanLocation(oldSpan, shiftedBoundBox);

                _SpanLocationDictionary.Remove(oldSpan.Tag);
            }
        }

        // The snapshot is refreshed on every call, so the next call compares against this state.
        _PreviousParagraphs.Clear();
        _PreviousParagraphs.AddRange(AllParagraphs);

        if (AllShapeInfos.Any(x => x.RelatedSpanId != null) ||
            AllConnectionInfos.Any(x => x.RelatedSpanId is not null)) ReAnchorShapesAndConnections();
    }

    public void GroupShapes() {
        var shapes = Diagram?.SelectedItems;
        if (shapes == null) return;

        List<IGroupable> items = [];
        // Selected groups are flattened and ungrouped, so the new group holds only their leaf
        // items.
        foreach (object child in shapes) {
            if (child is IGroup group) {
                items.AddRange(group.GetItemsRecursively());
                Diagram?.Ungroup(group);
            } else {
                items.Add((IGroupable)child);
            }
        }

        Diagram?.Group(Guid.NewGuid().ToString(), items.ToArray());
    }

    public void ChangeEditorFontSize(double fontSize) {
        if (Editor == null) return;

        new ChangeFontSizeCommand((Telerik.Windows.Controls.RadRichTextBox)Editor).Execute(fontSize);
    }

    public void RemoveRelatedShapes(string id) {
        var shapes = Diagram?.Shapes?.Where(shape => shape.Tag == id) ?? [];

        // The list is copied first because shapes are removed while iterating. Every other member
        // of a shape's parent group is removed with it.
        foreach (var shape in shapes.ToList()) {
            if (shape.ParentGroup is not null) {
                foreach (var child in shape.ParentGroup.GetItemsRecursively().ToList()) {
                    if (child is IShape groupShape && groupShape.Id != shape.Id)
                        Diagram?.RemoveShape(groupShape, false);
                    else if (child is IConnection conn) Diagram?.RemoveConnection(conn, false);
                }
            }

            Diagram?.RemoveShape(shape, false);
        }
    }

    public void InvokeOnEditorThread(Action callback) => Editor?.Dispatcher.Invoke(callback);

    public int GetPageForShape(IShape shape) => FindPageForPoint(shape.Position);

    public void SetEditorCaretPosition(PointF point) => Editor?.Document.CaretPosition.SetPosition(point);

    public void MoveToEnd() => Editor?.Document.CaretPosition.MoveToLastPositionInDocument();
}
