/*
 * Manages image shapes on a diagram layer drawn over the rich text editor, using the Editor,
 * Diagram and DrawingDiagram members, any of which may be null. Toggling the layer resets the
 * mouse tool on both diagrams, and when hiding it also clears their selection, reads the caret's
 * span color and re-anchors shapes. Dropping an image builds a rectangle shape, optionally adds a
 * caption shape beside it and groups the two, anchors them, and returns the bottom edge as the
 * text insertion point. The remaining helpers compare fonts across selected items or a group, and
 * collect image shapes with bounds shrunk to the rendered image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;
using Telerik.Windows.Diagrams.Core;
using INPUT.Controls.TelerikExtensions;
using INPUT.Interfaces;
using INPUT.Models;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager
{
    public SolidColorBrush? ToggleShapesLayer(bool visible)
    {
        // The early exit applies only when hiding with all three members null; showing continues,
        // and every later step is null-guarded, so it then just returns null.
        if (!visible && Diagram is null && DrawingDiagram is null && Editor is null)
            return null;

        // When hiding the layer, clear the selection of both diagrams and
        // take the fore color of the current editing style if the caret is in a span.
        SolidColorBrush? foreground = null;
        if (!visible)
        {
            // Ensure that neither diagram has a selected item.
            if (Diagram is not null) Diagram.SelectedItem = null;
            if (DrawingDiagram is not null) DrawingDiagram.SelectedItem = null;

            // The result is non-null only when hiding and the caret's current inline is a Span.
            if (Editor?.Document.CaretPosition.GetCurrentInline() is Span)
                foreground = new SolidColorBrush(Editor.CurrentEditingStyle.SpanProperties.ForeColor);
        }

        // Runs for both showing and hiding, so a tool left active on either diagram does not carry
        // over.
        if (Diagram is not null) Diagram.ActiveTool = MouseTool.PointerTool;
        if (DrawingDiagram is not null) DrawingDiagram.ActiveTool = MouseTool.PointerTool;

        if (!visible)
            ReAnchorShapesAndConnections();

        return foreground;
    }
    
    public (double Bottom, IShape Shape) AttachImageToDocument(NarrativeReportToolViewModelDropImage image, RadContextMenu imageContextMenu, DroppedImageShapeSettings settings)
    {
        // Both checks run before any shape is built, so a failure leaves the diagram untouched.
        if (Editor is null) throw new InvalidOperationException("It is not possible to add a shape; the rich text editor is null.");
        if (Diagram is null) throw new InvalidOperationException("It is not possible to add a shape; the diagram is null.");

        // With no margin, the image fills the rectangle geometry sized to ImageWidth by
        // ImageHeight.
        image.Image.Margin = new Thickness(0);

        // Create shape and caption to add to diagram.
        RadDiagramShape imageShape = new()
        {
            Geometry = new RectangleGeometry(new Rect(new Point(0, 0), new Size(image.ImageWidth, image.ImageHeight)))
        };

        imageShape.Content = image.Image;
        imageShape.Width = image.ImageWidth;
        imageShape.Height = image.ImageHeight;
        imageShape.UseDefaultConnectors = false;
        imageShape.IsConnectorsManipulationEnabled = false;
        imageShape.ZIndex = 0;
        // When the layer is visible, font family comes from settings. Weight and style come from
        // the selected shape only if one exists. Otherwise the defaults and the editor's current
        // weight and style apply.
        imageShape.FontFamily = settings.ShapesLayerVisible ? settings.FontFamily : settings.DefaultFontFamily;
        imageShape.FontSize = settings.ShapeFontSize;
        imageShape.FontWeight = settings.ShapesLayerVisible && settings.SelectedShape is not null
            ? ((Control)settings.SelectedShape).FontWeight
            : EditorCurrentFontWeight;
        imageShape.FontStyle = settings.ShapesLayerVisible && settings.SelectedShape is not null
            ? ((Control)settings.SelectedShape).FontStyle
            : EditorCurrentFontStyle;
        imageShape.Foreground = settings.Foreground;
        
        RadDiagramShape? captionShape = null;
        
        RadContextMenu.SetContextMenu(imageShape, imageContextMenu);
        
        IGroup? group = null;

        // A single connector sits at the shape's center (relative offset 0.5, 0.5). The GUID
        // suffix makes the name unique per shape, with dashes swapped for underscores.
        imageShape.Connectors.Add(new RadDiagramConnector() { Offset = new Point(0.5, 0.5), Name = "DiagramImageConnector_" + Guid.NewGuid().ToString().Replace('-', '_') });
        
        // The drop point keeps its Y, but X becomes a quarter of the section's default left
        // margin; a left margin of 96 places the shape at X 24.
        IShape addedImageShape = Diagram.AddShape(imageShape, settings.DropPoint with { X = Editor.Document.SectionDefaultPageMargin.Left / 4 }, false);
        RadDiagramShape? addedCaptionShape = null;
        if (image.HasCaption)
        {
            captionShape = new RadDiagramShape()
            {
                Geometry = new RectangleGeometry(new Rect(new Point(0, 0), new Size(375, image.ImageHeight)))
            };

            captionShape.Content = image.Caption.Trim();
            captionShape.Width = 375;
            captionShape.Height = image.ImageHeight;
            captionShape.UseDefaultConnectors = false;
            captionShape.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            captionShape.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            captionShape.IsConnectorsManipulationEnabled = false;
            captionShape.ZIndex = 0;
            captionShape.FontFamily = settings.ShapesLayerVisible ? settings.FontFamily : settings.DefaultFontFamily;
            captionShape.FontSize = settings.ShapeFontSize;
            captionShape.FontWeight = settings.ShapesLayerVisible && settings.SelectedShape is not null
                ? ((Control)settings.SelectedShape).FontWeight
                : EditorCurrentFontWeight;
            captionShape.FontStyle = settings.ShapesLayerVisible && settings.SelectedShape is not null
                ? ((Control)settings.SelectedShape).FontStyle
                : EditorCurrentFontStyle;
            captionShape.Foreground = settings.Foreground;

            captionShape.Connectors.Add(new RadDiagramConnector() { Offset = new Point(0.5, 0.5), Name = "DiagramCaptionConnector_" + Guid.NewGuid().ToString().Replace('-', '_') });
            
            // The caption's top-left corner is placed at the image's top-right corner, so the
            // 375-wide caption sits beside the image with the same height.
            addedCaptionShape = (RadDiagramShape)Diagram.AddShape(captionShape, addedImageShape.Bounds.TopRight, false);

            // Grouping under a GUID name keeps image and caption together; the group's bounds
            // supply the returned bottom when a caption exists.
            group = Diagram.Group(Guid.NewGuid().ToString(), addedImageShape, addedCaptionShape);

            if (captionShape is not null)
            {
                captionShape.FontSize = settings.ShapeFontSize;
            }

            // The font size, weight and style are set again on the shape returned by AddShape,
            // using the same rules as before it was added.
            addedCaptionShape.FontSize = settings.ShapeFontSize;
            addedCaptionShape.FontWeight = settings.ShapesLayerVisible && settings.SelectedShape is not null
                ? ((Control)settings.SelectedShape).FontWeight
                : EditorCurrentFontWeight;
            addedCaptionShape.FontStyle = settings.ShapesLayerVisible && settings.SelectedShape is not null
                ? ((Control)settings.SelectedShape).FontStyle
                : EditorCurrentFontStyle;
        }
        
        // Anchor image and caption shapes.
        AnchorShape(addedImageShape, null);
        // addedCaptionShape and group are non-null exactly when HasCaption is true, which the
        // null-forgiving group access below relies on.
        if (image.HasCaption) 
            AnchorShape(addedCaptionShape, null);

        // Capture bottom of image + caption group to return as inline insertion point.
        var imageBounds = image.HasCaption
            ? group!.GetBounds()
            : addedImageShape.GetActualBounds(true);

        // Bottom is taken from the group bounds with a caption, or from the image's actual bounds
        // without one.
        return (imageBounds.Bottom, addedImageShape);
    }

    /// <summary>
    /// The size is passed back unchanged; the flag is true only with multiple items selected, a
    /// diagram present and identical font sizes.
    /// </summary>
    public (double FontSize, bool AllFontsEqual) ChangeShapeFontSize(double value) => (value, IsMultipleItemsSelected && Diagram is not null && AreAllGroupItemFontsIdentical(Diagram.SelectedItems.ToList(), FontComparisonType.FontSize));
    
    /// <summary>
    /// Returns a null family and false when the info is null or its display name is empty.
    /// </summary>
    public (FontFamily? FontFamily, bool AllFontsEqual) ChangeShapeFontFamily(FontFamilyInfo? fontFamilyInfo) 
    {
        FontFamily? fontFamily = null;

        if (fontFamilyInfo is not null && !string.IsNullOrEmpty(fontFamilyInfo.DisplayName))
        {
            var allFontsEqual = IsMultipleItemsSelected && Diagram is not null && AreAllGroupItemFontsIdentical(Diagram.SelectedItems.ToList(), INPUT.Models.FontComparisonType.FontFamily);

            return (fontFamilyInfo, allFontsEqual);
        }

        return (fontFamily, false);
    }
    
    /// <summary>
    /// A missing diagram or selection becomes an empty list, so the comparison still runs.
    /// </summary>
    public bool SelectedItemsFontsAreEqual(FontComparisonType comparison) => 
        AreAllGroupItemFontsIdentical(Diagram?.SelectedItems?.ToList() ?? [], comparison);
    
    public bool GroupFontsAreEqual(IGroup group, FontComparisonType comparison) => AreAllGroupItemFontsIdentical(group, comparison);
    
    /// <summary>
    /// Subscriptions forward to the _DiagramSizeChanged delegate, which this class raises.
    /// </summary>
    public event EventHandler? DiagramSizeChanged
    {
        add => _DiagramSizeChanged += value;
        remove => _DiagramSizeChanged -= value;
    }

    /// <summary>
    /// Only shapes whose content is an Image are collected, and bounds are keyed by shape Id, so a
    /// repeated Id makes Dictionary.Add throw.
    /// </summary>
    public (List<IShape> Shapes, Dictionary<string, RectangleF> Bounds) GenerateShapesAndBounds()
    {
        var shapes = new List<IShape>();
        var bounds = new Dictionary<string, RectangleF>();
        
        foreach (var shape in ((IGraph)Diagram)?.Shapes.Where(x => x.Content is Image) ?? Array.Empty<IShape>())
        {
            if (GetPageForShape(shape) + 1 >= 0)
            {
                shapes.Add(shape);
                
                var shapeBounds = shape.Bounds;
                var imageWidth = ((Image)shape.Content).ActualWidth;
                var imageHeight = ((Image)shape.Content).ActualHeight;

                // The image is centered inside the shape, so half the spare width is the inset: a
                // shape 200 wide with an image 160 wide gives 20, X moves right by 20 and width
                // becomes 160.
                var leftRightJustify = (shapeBounds.Width - imageWidth) / 2;
                shapeBounds.X += leftRightJustify;

                var topBottomJustify = (shapeBounds.Height - imageHeight) / 2;
                shapeBounds.Y += topBottomJustify;
                
                // Removing both insets leaves the rectangle matching the rendered image rather
                // than the shape frame.
                shapeBounds.Width -= leftRightJustify * 2;
                shapeBounds.Height -= topBottomJustify * 2;

                bounds.Add(shape.Id, (RectangleF)shapeBounds);
            }
        }

        return (shapes, bounds);
    }
}
