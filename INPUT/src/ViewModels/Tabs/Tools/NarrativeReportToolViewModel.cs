/*
 * Holds the commands and handlers behind a narrative report tool's diagram and text editing. Most
 * commands take a string from the UI, parse it, and either pass it to DocumentManager or apply it
 * directly to the currently selected diagram shapes and connections. DocumentManager may be null,
 * and then those commands do nothing. When the manager handles a change, it returns the value it
 * actually applied and a validity flag, and both are copied back into observable properties. A
 * shared ShouldRefreshThumbnails flag is set by events and by shape edits, and it is the
 * CanExecute condition of RefreshThumbnails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.NarrativeReport;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel
    : ObservableRecipient,
        IRecipient<InputRemovedMessage>,
        IRecipient<NewProjectMessage>,
        IRecipient<RemoveAppendPdfItemMessage>
{
    public Task<bool> CanRequestNewDocument() =>
        Task.FromResult(true);

    public RadContextMenu ImageContextMenu => _ImageContextMenuService.ImageContextMenu;

    public List<Gallery> DiagramToolboxItems => _ToolboxService.DiagramToolboxItems;

    private void OnRefreshThumbnails(object sender, EventArgs e) => ShouldRefreshThumbnails = true;

    /// <summary>
    /// Copies the manager's (height, width) tuple into the bound properties; the tuple order is
    /// height first, then width.
    /// </summary>
    private void OnDiagramSizeChanged(object sender, EventArgs e)
    {
        if (DocumentManager is not null)
        {
            var (diagramHeight, diagramWidth) = DocumentManager.DiagramDimensions;
            DiagramHeight = diagramHeight;
            DiagramWidth = diagramWidth;
        }
    }

    /// <summary>
    /// Clearing the flag makes this command's CanExecute condition false until an event or edit
    /// sets it again.
    /// </summary>
    [RelayCommand(CanExecute = nameof(ShouldRefreshThumbnails))]
    public async Task RefreshThumbnails()
    {
        ShouldRefreshThumbnails = false;
    }

    [RelayCommand]
    private void ChangeDefaultShapeFontSize(string obj)
    {
        // Invariant culture means "10.5" parses as 10.5 whatever the UI locale; unparsable text
        // leaves the default size unchanged.
        if (double.TryParse(obj, CultureInfo.InvariantCulture, out var fontSize))
        {
            DefaultShapeFontSize = fontSize;
        }
    }

    [RelayCommand]
    private Task SaveTemplate() => Task.CompletedTask;

    /// <summary>
    /// With no manager this returns false, so AddPage stays disabled.
    /// </summary>
    private bool CanAddNewPage() => DocumentManager?.CanAddNewPage ?? false;

    [RelayCommand(CanExecute = nameof(CanAddNewPage))]
    private void AddPage() => DocumentManager?.AddNewPage();

    [RelayCommand]
    private void ChangeShapeFontSize(string obj)
    {
        if (double.TryParse(obj, CultureInfo.InvariantCulture, out var fontSize) is false)
        {
            return;
        }

        if (DocumentManager is not null)
        {
            // The manager decides which size is applied and whether it holds for the whole
            // selected group; both results are mirrored for binding.
            var (shapeFontSize, isValid) = DocumentManager.ChangeShapeFontSize(fontSize);
            ShapeFontSize = shapeFontSize;
            FontShapeSizeForGroupIsValid = isValid;
        }
    }

    [RelayCommand]
    private void ChangeShapeFontFamily(FontFamilyInfo fontFamilyInfo)
    {
        if (DocumentManager is not null)
        {
            // Same pattern as font size: the applied family and its group validity come back from
            // the manager.
            var (fontFamily, isValid) = DocumentManager.ChangeShapeFontFamily(fontFamilyInfo);

            ShapeFontFamily = fontFamily;
            FontShapeFamilyForGroupIsValid = isValid;
        }
    }

    /// <summary>
    /// Steps one entry up or down the FontSizes list; on the shape layer it matches entries by
    /// Value against ShapeFontSize, otherwise by Size against FontSize. If more than one entry
    /// matched, SingleOrDefault would throw.
    /// </summary>
    private void IncreaseDecreaseFontSizeOnCommand(bool increase)
    {
        var valueChange = increase ? 1 : -1;
        var selectedFontSize = ShapesLayerVisible
            ? FontSizes.SingleOrDefault(t => t.Value == ShapeFontSize)
            : FontSizes.SingleOrDefault(t => t.Size == FontSize);

        if (selectedFontSize is null)
        {
            return;
        }

        var newIndex = FontSizes.IndexOf(selectedFontSize) + valueChange;

        // The ends of the list are hard stops: from index 0, decreasing gives -1 and returns;
        // there is no wrap-around.
        if (newIndex < 0)
        {
            return;
        }
        if (newIndex >= FontSizes.Count)
        {
            return;
        }

        // The shape branch returns early so the editor's FontSize is left untouched. Example:
        // current entry at index 3, increase, and entry 4's Value becomes ShapeFontSize.
        if (ShapesLayerVisible)
        {
            ShapeFontSize = FontSizes[newIndex].Value;
            return;
        }
        else
        {
            // The editor receives the entry's Value, while FontSize below takes its Size.
            DocumentManager?.ChangeEditorFontSize(FontSizes[newIndex].Value);
        }

        FontSize = FontSizes[newIndex].Size;
    }

    [RelayCommand]
    private void IncreaseFontSize() => IncreaseDecreaseFontSizeOnCommand(true);

    [RelayCommand]
    private void DecreaseFontSize() => IncreaseDecreaseFontSizeOnCommand(false);

    private bool AreMultipleItemsSelected() => DocumentManager?.IsMultipleItemsSelected ?? false;

    [RelayCommand(CanExecute = nameof(AreMultipleItemsSelected))]
    private void GroupShapes() => DocumentManager?.GroupShapes();

    void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage obj)
    {
        DocumentManager?.InvokeOnEditorThread(() =>
        {
            
        });
    }

    [RelayCommand]
    private void OnSynchronizeArrowSizes(bool obj)
    {
        // Turning sync on copies the source cap size to the target; turning it off leaves both
        // sizes as they are.
        if (obj)
        {
            ArrowTargetCapSize = ArrowSourceCapSize;
        }
    }

    [RelayCommand]
    private void ChangeArrowSourceCap(string obj) => ArrowSourceCapType = Enum.Parse<CapType>(obj);

    [RelayCommand]
    private void ChangeArrowTargetCap(string obj) => ArrowTargetCapType = Enum.Parse<CapType>(obj);

    private void UpdateArrowSizes()
    {
        // Items that implement IConnection but are not RadDiagramConnection fail the cast and are
        // skipped; each cap is square, built from one size value.
        foreach (var item in
            SelectedShapesAndConnections.Where(conn => conn is IConnection))
        {
            var conn = item as RadDiagramConnection;
            if (conn is not null)
            {
                conn.SourceCapSize = new Size(ArrowSourceCapSize, ArrowSourceCapSize);

                conn.TargetCapSize = new Size(ArrowTargetCapSize, ArrowTargetCapSize);
            }
        }
    }

    [RelayCommand]
    private void ChangeLineWidth(string obj)
    {
        // Unlike the font size commands, double.Parse throws on invalid text instead of ignoring
        // it.
        ArrowLineThickness = double.Parse(obj, CultureInfo.InvariantCulture);
        foreach (var conn in SelectedShapesAndConnections.OfType<RadDiagramConnection>())
        {
            conn.StrokeThickness = ArrowLineThickness;
        }
    }

    [RelayCommand]
    private void ChangeShapeBorderWidth(string obj)
    {
        ShapeBorderWidth = double.Parse(obj, CultureInfo.InvariantCulture);
        foreach (var shape in SelectedShapesAndConnections.OfType<RadDiagramShape>())
        {
            // Both BorderThickness and StrokeThickness are set; the thumbnail flag is raised only
            // if at least one shape is selected.
            shape.BorderThickness = new Thickness(ShapeBorderWidth);
            shape.StrokeThickness = ShapeBorderWidth;
            ShouldRefreshThumbnails = true;
        }

        // The toolbox is reloaded with the current background, border colour and width, even when
        // no shape was selected.
        _ToolboxService.LoadToolBox(ShapeBackgroundColor, ShapeBorderColor, ShapeBorderWidth);
    }

    public void InitializeDiagramToolBoxItems() => _ToolboxService.InitializeDiagramToolBoxItems();
}
