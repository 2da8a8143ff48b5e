/*
 * Contract for the manager that pairs a Telerik RadDocument with a diagram. It exposes page and
 * size metrics, caret and selection state, and operations for pages, shapes, fonts, arrow caps,
 * linked items and dropped images. It also raises events for thumbnails, content, diagram size and
 * selection changes. The parameter named Point is the WPF System.Windows.Point through the using
 * alias.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Point = System.Windows.Point;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Nodes;

namespace INPUT.Interfaces;

public interface IRadDocumentManager
{
    int PageCount { get; }
    double SectionDefaultPageSizeHeight { get; }
    float DocumentDesiredSizePageHeight { get; }
    float DocumentDesiredSizePageWidth { get; }
    double DiagramTopMargin { get; }
    double CurrentFontSize { get; }
    bool CanAddNewPage { get; }
    bool IsMultipleItemsSelected { get; }
    RadDiagramItem SelectedDiagramItem { get; }
    (double Height, double Width) DiagramDimensions { get; }
    ShapeCollection DiagramShapes { get; }

    PointF? CaretLocation { get; }

    RadDocument Document { get; }
    IInputElement DiagramElement { get; }

    /// <summary>
    /// These members take the WPF Point, while the caret members below take PointF instead.
    /// </summary>
    int GetDistanceToEndOfPage(Point point);
    void DeletePage(int page);
    void ClearDiagramItems();
    void ClearEditorSelection();
    void ClearDiagramSelection();
    void AddNewPage();

    void ExportDiagramPage(string tempFileDirectory, int page, double pageHeight,
        double dpi);
    void FireImageEvent();
    SolidColorBrush ToggleShapesLayer(bool visible);
    void GroupShapes();
    void ChangeEditorFontSize(double fontSize);
    void RemoveRelatedShapes(string id);
    void InvokeOnEditorThread(Action callback);
    void HandleDocumentDoubleClick(Point clickedPoint);
    void InitializeShapesLayer();
    void UpdateParagraphIds();
    void UpdateLinkedItemCoordinates(LinkedItem item);
    int FindPageForPoint(Point p);
    void MoveToFirstPositionOnNextPage();
    int GetPageForShape(IShape shape);
    void SetEditorCaretPosition(PointF point);
    void MoveToEnd();
    void MoveToNextParagraphAfterPoint(PointF desiredPoint);
    void EnlistEvents();
    void UpdateSelectedShapesBoldness(bool isBold);
    void UpdateSelectedShapesItalics(bool isItalics);
    void UpdateSelectedShapesForeground(SolidColorBrush foreground);
    void UpdateSelectedShapesFontFamily(FontFamily fontFamily);
    void UpdateSelectedShapesFontSize(double fontSize);
    void UpdateSelectedShapesFontForeColor(Color color);
    /// <summary>
    /// Both arrow-cap methods take a mixed list of selected shapes and connections, and set the cap
    /// at the source end or the target end.
    /// </summary>
    void UpdateArrowSourceCapType(IList<object> selectedShapesAndConnections, CapType capType);
    void UpdateArrowTargetCapType(IList<object> selectedShapesAndConnections, CapType capType);
    void ToggleShapesItalic(object shape);
    void ToggleShapesBold(object shape);

    /// <summary>
    /// Returns a LinkedItem for a file input node dropped on the given page number.
    /// </summary>
    LinkedItem InsertLinkedItem(FileInputNode fin, int pageDroppedOn);

    (double Bottom, IShape Shape) AttachImageToDocument(NarrativeReportToolViewModelDropImage image, RadContextMenu imageContextMenu, DroppedImageShapeSettings settings);

    (double FontSize, bool AllFontsEqual) ChangeShapeFontSize(double value);

    (FontFamily FontFamily, bool AllFontsEqual) ChangeShapeFontFamily(FontFamilyInfo fontFamilyInfo);

    /// <summary>
    /// Both font checks compare fonts by FontComparisonType, one across the selected items and the
    /// other within a single group.
    /// </summary>
    bool SelectedItemsFontsAreEqual(FontComparisonType comparison);

    bool GroupFontsAreEqual(IGroup group, FontComparisonType comparison);

    (List<IShape> Shapes, Dictionary<string, RectangleF> Bounds) GenerateShapesAndBounds();

    /// <summary>
    /// Three of these events use plain EventHandler; selection uses the WPF
    /// SelectionChangedEventHandler.
    /// </summary>
    event EventHandler RefreshThumbnails;
    event EventHandler EditorDocumentContentChanged;
    event EventHandler DiagramSizeChanged;
    event SelectionChangedEventHandler DiagramSelectionChanged;
}
