/*
 * Applies formatting and edits to diagram shapes and connections drawn over a rich-text editor,
 * and moves or extends the editor's caret and document to match clicks and drops. Most font
 * updaters walk SelectedDiagramShapes, change only the shapes that differ from the requested
 * value, and raise _RefreshThumbnails once for each changed shape. A double click is routed to
 * shape or connection editing when it hits one; otherwise it may move the caret into empty page
 * space. InsertLinkedItem turns a dropped file node into a tagged hyperlink range, and
 * InitializeShapesLayer clears the cached paragraph and span state before toggling the shapes
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Input;
using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager
{
    /// <summary>
    /// Places the caret at the point, then steps paragraph by paragraph until the caret's Y reaches
    /// the point's Y. For example, with the caret at Y=100 and a target of 300, it moves down one
    /// paragraph at a time until Y is at least 300.
    /// </summary>
    public void MoveToNextParagraphAfterPoint(PointF desiredPoint)
    {
        if (Editor == null)
        {
            return;
        }

        Editor.Document.CaretPosition.SetPosition(desiredPoint);
        var caretLocation = Editor.Document.CaretPosition.Location;

        while (caretLocation.Y < desiredPoint.Y)
        {
            var previousY = caretLocation.Y;
            Editor.Document.CaretPosition.MoveToFirstPositionInNextParagraph();
            caretLocation = Editor.Document.CaretPosition.Location;
            // An unchanged Y means there is no paragraph further down, so one is inserted; without
            // this the caret could not advance past the document's end.
            if (previousY.Equals(caretLocation.Y))
            {
                Editor.InsertParagraph();
            }

            caretLocation = Editor.Document.CaretPosition.Location;
        }
    }

    /// <summary>
    /// Null Diagram or Editor is skipped. Each call subscribes the handlers again, so a second call
    /// makes every handler run twice per event.
    /// </summary>
    public void EnlistEvents()
    {
        if (Diagram != null)
        {
            Diagram.SelectionChanged += _DiagramSelectionChanged;
            Diagram.ItemsChanged += Diagram_ItemsChanged;
        }

        if (Editor != null)
        {
            Editor.Loaded += EditorOnLoaded;
            Editor.DocumentContentChanged += _EditorDocumentContentChanged;
        }
    }

    public void UpdateSelectedShapesBoldness(bool isBold)
    {
        foreach (var shape in SelectedDiagramShapes)
        {
            // Only shapes whose weight differs from the target are changed. With three selected
            // shapes of which two are not bold, a bold request raises two refresh events.
            if (isBold && shape.FontWeight != FontWeights.Bold || !isBold && shape.FontWeight != FontWeights.Normal)
            {
                shape.FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
                _RefreshThumbnails?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public void UpdateSelectedShapesItalics(bool isItalics)
    {
        foreach (var shape in SelectedDiagramShapes)
        {
            if (isItalics && shape.FontStyle != FontStyles.Italic || !isItalics && shape.FontStyle != FontStyles.Normal)
            {
                shape.FontStyle = isItalics ? FontStyles.Italic : FontStyles.Normal;
                _RefreshThumbnails?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public void UpdateSelectedShapesForeground(SolidColorBrush foreground)
    {
        if (foreground == null)
        {
            return;
        }

        foreach (var shape in SelectedDiagramShapes)
        {
            if (shape.Foreground.Equals(foreground))
            {
                continue;
            }

            shape.Foreground = foreground;
            _RefreshThumbnails?.Invoke(this, EventArgs.Empty);
        }
    }

    public void UpdateSelectedShapesFontFamily(FontFamily fontFamily)
    {
        // While Control is held, the call does nothing, and a null family is ignored.
        var isControlKeyDown = KeyboardModifiers.IsControlDown;
        if (isControlKeyDown || fontFamily == null)
        {
            return;
        }

        foreach (var shape in SelectedDiagramShapes)
        {
            if (shape.FontFamily.Equals(fontFamily))
            {
                continue;
            }

            shape.FontFamily = fontFamily;
            _RefreshThumbnails?.Invoke(this, EventArgs.Empty);
        }
    }

    public void UpdateSelectedShapesFontSize(double fontSize)
    {
        // As with the font family, a held Control key makes this a no-op.
        var isControlKeyDown = KeyboardModifiers.IsControlDown;
        if (isControlKeyDown)
        {
            return;
        }

        foreach (var shape in SelectedDiagramShapes)
        {
            if (shape.FontSize.Equals(fontSize))
            {
                continue;
            }

            shape.FontSize = fontSize;
            _RefreshThumbnails?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Unlike the other updaters, this sets every selected shape unconditionally, creates a new
    /// brush per shape, and raises no thumbnail refresh.
    /// </summary>
    public void UpdateSelectedShapesFontForeColor(Color color)
    {
        foreach (var shapeAsShapeNode in SelectedDiagramShapes)
        {
            shapeAsShapeNode.Foreground = new SolidColorBrush(color);
        }
    }


    public void UpdateArrowSourceCapType(IList<object> selectedShapesAndConnections, CapType capType)
    {
        // OfType drops shapes and any other non-connection items from the mixed list.
        foreach (var arrow in selectedShapesAndConnections.OfType<RadDiagramConnection>())
        {
            arrow.SourceCapType = capType;
        }
    }

    public void UpdateArrowTargetCapType(IList<object> selectedShapesAndConnections, CapType capType)
    {
        foreach (var arrow in selectedShapesAndConnections.OfType<RadDiagramConnection>())
        {
            arrow.TargetCapType = capType;
        }
    }

    public void ToggleShapesItalic(object shape)
    {
        if (shape is not RadDiagramShape shapeNode)
        {
            return;
        }

        // The new state comes from the passed shape alone, not from each selected shape. If that
        // shape is already italic, every selected shape becomes Normal. The passed shape need not
        // be part of the selection.
        var shouldSetItalicFont = shapeNode.FontStyle != FontStyles.Italic;
        foreach (var currentShape in SelectedDiagramShapes)
        {
            currentShape.FontStyle = shouldSetItalicFont ? FontStyles.Italic : FontStyles.Normal;
        }
    }

    public void ToggleShapesBold(object shape)
    {
        if (shape is not RadDiagramShape shapeNode)
        {
            return;
        }

        var shouldSetBold = shapeNode.FontWeight != FontWeights.Bold;
        foreach (var currentShape in SelectedDiagramShapes)
        {
            currentShape.FontWeight = shouldSetBold ? FontWeights.Bold : FontWeights.Normal;
        }
    }

    /// <summary>
    /// Returns null when Editor is null or the inserted hyperlink's start and end cannot be found
    /// next to the caret.
    /// </summary>
    public LinkedItem InsertLinkedItem(FileInputNode fin, int pageDroppedOn)
    {
        var hyperlinkInfo = new HyperlinkInfo
        {
            NavigateUri = fin.Name,
            Target = HyperlinkTargets.Self,
            IsAnchor = true
        };

        Editor?.InsertHyperlink(hyperlinkInfo, fin.Name);
        // After the insert the caret sits just past the range, so the previous sibling of the
        // current inline is expected to be the HyperlinkRangeEnd.
        var currentInline = Editor?.Document.CaretPosition.GetCurrentInline();
        var rangeEnd = currentInline?.PreviousSibling as HyperlinkRangeEnd;
        if (rangeEnd?.Start is not HyperlinkRangeStart rangeStart)
        {
            return null;
        }

        var rangeId = Guid.NewGuid();
        var hyperLinkBoundingBox = GetHyperLinkBoundingBox(rangeStart, rangeEnd);
        // The page is stored as pageDroppedOn + 1, so a drop index of 0 is recorded as 1.
        var linkedItem = new LinkedItem(rangeId, fin.Id, fin.Name, fin.OriginalFilePath ?? string.Empty,
            hyperLinkBoundingBox, pageDroppedOn + 1);
        // Both range markers get the same Guid string, which ties them to the returned
        // LinkedItem's id.
        rangeEnd.Tag = rangeId.ToString();
        rangeStart.Tag = rangeId.ToString();

        return linkedItem;
    }

    public void HandleDocumentDoubleClick(Point clickedPoint)
    {
        var destinationSpanOrNull = FindNearestSpan(clickedPoint);
        if (destinationSpanOrNull == null)
        {
            return;
        }

        var clickedPageNumber = GetPageOffset(clickedPoint);
        var destinationSpanTopBoundsPageNumber = GetPageOffset(destinationSpanOrNull.FirstLayoutBox.BoundingRectangle.Location.ToPoint());
        // The text-side branch runs only when the point hits neither a shape nor a connection.
        if (Diagram.Shapes.Any(s => s.Bounds.Contains(clickedPoint)) == false)
        {
            if (Diagram.Connections.Any(c => c.DrawingArea.Contains(clickedPoint)) == false)
            {
                // A span ending below the clicked Y means the click is within existing text, so
                // nothing is moved.
                if (ExistsSpanWithBottomLowerOnPageThan((float)clickedPoint.Y))
                {
                    return;
                }

                // If Editor is null, the lifted comparison with null is false, and &&
                // short-circuits before Editor.Document is read. Otherwise the click's offset must
                // lie between the top and bottom margins and below the nearest span's top.
                if (clickedPageNumber > Editor?.Document.SectionDefaultPageMargin.Top &&
                    clickedPageNumber < SectionDefaultPageSizeHeight - Editor.Document.SectionDefaultPageMargin.Bottom &&
                    clickedPageNumber > destinationSpanTopBoundsPageNumber)
                {
                    Editor.Document.CaretPosition.SetPosition(destinationSpanOrNull.FirstLayoutBox.BoundingRectangle.Location);
                    MoveToPositionOnCurrentPage(clickedPageNumber);
                }

                return;
            }
        }

        // Shape and connection are checked independently. If both contain the point, both enter
        // edit mode and focus ends on the connection.
        var shapeAtDoubleClickedPoint = Diagram.Shapes.FirstOrDefault(s => s.Bounds.Contains(clickedPoint)) as RadDiagramShape;
        if (shapeAtDoubleClickedPoint != null)
        {
            DiagramCommands.BeginEdit.Execute(null, shapeAtDoubleClickedPoint);

            shapeAtDoubleClickedPoint.Focus();
        }

        var connectionAtDoubleClickedPoint =
            Diagram.Connections.FirstOrDefault(c => c.DrawingArea.Contains(clickedPoint)) as RadDiagramConnection;
        if (connectionAtDoubleClickedPoint != null)
        {
            DiagramCommands.BeginEdit.Execute(null, connectionAtDoubleClickedPoint);

            connectionAtDoubleClickedPoint.Focus();
        }
    }

    public void InitializeShapesLayer()
    {
        // The caches are cleared before the toggles run, and the layer is left in the false state.
        _PreviousParagraphs.Clear();
        _SpanLocationDictionary.Clear();
        ToggleShapesLayer(true);
        ToggleShapesLayer(false);
    }
}
