/*
 * Keeps the narrative report's editor and diagram in step with the tool view model through
 * property-change hooks. When the document manager is replaced, the hooks move event subscriptions
 * from the old manager to the new one. Most formatting hooks pass the new value to the current
 * manager for the selected shapes, or to the editor for font size. Scrolling the document selects
 * the matching PDF thumbnail.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.ViewModels.NarrativeReport;
using System.Linq;
using System.Windows.Media;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel : ObservableRecipient,
    IRecipient<InputRemovedMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<RemoveAppendPdfItemMessage>
{
    partial void OnDocumentManagerChanged(IRadDocumentManager oldValue, IRadDocumentManager newValue)
    {
        // Detaching from the old manager stops its events from still reaching this view model
        // after it has been replaced.
        if (oldValue != null)
        {
            oldValue.DiagramSelectionChanged -= Diagram_SelectionChanged;
            oldValue.EditorDocumentContentChanged -= Editor_DocumentContentChanged;
            oldValue.RefreshThumbnails -= OnRefreshThumbnails;
            oldValue.DiagramSizeChanged -= OnDiagramSizeChanged;
        }

        if (newValue != null)
        {
            newValue.DiagramSelectionChanged += Diagram_SelectionChanged;
            newValue.EditorDocumentContentChanged += Editor_DocumentContentChanged;
            newValue.RefreshThumbnails += OnRefreshThumbnails;
            newValue.DiagramSizeChanged += OnDiagramSizeChanged;
            // The manager is asked to enlist its events only after all four handlers are attached.
            newValue.EnlistEvents();
        }
    }

    partial void OnArrowSourceCapSizeChanged(double value)
    {
        // With synchronized sizes, a source cap size change is copied to the target cap so both
        // ends stay equal.
        if (SynchronizeArrowSizes) ArrowTargetCapSize = value;

        UpdateArrowSizes();
    }

    partial void OnArrowTargetCapSizeChanged(double value)
    {
        if (SynchronizeArrowSizes) ArrowSourceCapSize = value;

        UpdateArrowSizes();
    }

    partial void OnArrowSourceCapTypeChanged(Telerik.Windows.Diagrams.Core.CapType value)
    {
        // Without a manager, the change stays on the view model and nothing is applied to the
        // diagram.
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateArrowSourceCapType(SelectedShapesAndConnections, value);
    }

    partial void OnArrowTargetCapTypeChanged(Telerik.Windows.Diagrams.Core.CapType value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateArrowTargetCapType(SelectedShapesAndConnections, value);
    }

    partial void OnForegroundChanged(SolidColorBrush value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesForeground(value);
    }

    partial void OnBoldChanged(bool value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesBoldness(value);
    }

    partial void OnItalicsChanged(bool value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesItalics(value);
    }

    partial void OnSelectedFontSizeChanged(FontSize value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.ChangeEditorFontSize(value.Value);
    }

    partial void OnShapeFontFamilyChanged(FontFamily value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesFontFamily(value);
    }

    partial void OnShapeFontSizeChanged(double value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesFontSize(value);
    }

    /// <summary>
    /// This routes to the same shape font family update as ShapeFontFamily.
    /// </summary>
    partial void OnFontFamilyChanged(FontFamily value)
    {
        if (DocumentManager == null)
            return;
        DocumentManager.UpdateSelectedShapesFontFamily(value);
    }

    partial void OnPdfGenerationInProgressChanged(bool value)
    {
        // The document is dimmed to 30% opacity while a PDF is generated and restored to full
        // opacity afterwards.
        DocumentOpacity = value ? 0.3 : 1;
    }

    partial void OnScrollViewerVerticalOffsetChanged(double value)
    {
        if (DocumentManager == null)
            return;

        // The page is found from a point half a default page height below the top of the view. For
        // example, an offset of 2300 and a height of 1000 give the point 2800.
        var offset = value + DocumentManager.SectionDefaultPageSizeHeight / 2;
        var page = DocumentManager.FindPageForPoint(new(0, offset));

        // Turn off currently selected thumbnail
        var thumbnail = PdfThumbnails.SingleOrDefault(x => x.IsThumbnailSelected);
        if (thumbnail != null)
            thumbnail.IsThumbnailSelected = false;

        // If no thumbnail has this page index, the method returns with no thumbnail selected.
        var target = PdfThumbnails.SingleOrDefault(x => x.PageIndex == page);

        if (target == null)
            return;

        target.IsThumbnailSelected = true;

        // Update Thumbnails
        _IsAutomaticScroll = true;
        // The flag is set before the index changes, so it is already set when that change is
        // handled.
        SelectedThumbnailIndex = target.PageIndex;
    }
}
