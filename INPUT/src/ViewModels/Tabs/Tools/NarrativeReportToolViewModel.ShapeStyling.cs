/*
 * Handles styling and selection tracking for the diagram in the narrative report tool. Relay
 * commands recolor the selected shapes or connectors, store the chosen color in view-model
 * properties, and set ShouldRefreshThumbnails when they touch an item. Selection changes, from the
 * selected-items collection and from the diagram control, feed back into the font, color and
 * selection properties that the UI binds to. Toolbox gallery groups are looked up by header in the
 * toolbox service, and shape color commands reload that toolbox with the current background and
 * border colors. GeneratingThumbnails is backed by a counter, so overlapping work can raise and
 * clear it independently.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Ink;
using Microsoft.Web.WebView2.Core;
using Norderio.Ffmpeg;
using Norderio.Investigate.Player;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Transcription;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ControlzEx.Standard;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Wordprocessing;
using INPUT.Common;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Input;
using Telerik.Windows.Data;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Common.TelerikTypefaceExplorerService.Model;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Task = System.Threading.Tasks.Task;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Velopack.Windows;
using static Telerik.Windows.Documents.Spreadsheet.Model.Shapes.ShapeGeometry;
using SpacePoint = Telerik.Windows.Documents.Spreadsheet.Model.Shapes.Point;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Rectangle = System.Drawing.Rectangle;
using SystemColors = System.Windows.SystemColors;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Documents.Spreadsheet.Model.Drawing;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes.Geometries;
using INPUT.Extensions;
using INPUT.ViewModels.Nodes;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Location = Norderio.Partner.Api.Client.Evidence.Model.Location;
using Point2D = Telerik.Windows.Diagrams.Core.Point2D;
using DrawingColor = System.Drawing.Color;
using WpfColor = System.Windows.Media.Color;
using INPUT.ViewModels.NarrativeReport;
using Telerik.Windows.Controls.Spreadsheet.Commands;
using Telerik.Windows.Documents.Flow.Model;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel
    : ObservableRecipient,
        IRecipient<InputRemovedMessage>,
        IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
{
    /// <summary>
    /// Only connections that are RadDiagramConnection get a new stroke; other IConnection items in
    /// the selection are skipped.
    /// </summary>
    [RelayCommand]
    private void ChangeArrowsBorderColor(Color color)
    {
        foreach (var connector in SelectedShapesAndConnections.OfType<IConnection>())
        {
            var newColor = new SolidColorBrush(color);
            if(connector is RadDiagramConnection conn && conn.Stroke != newColor)
            {
                conn.Stroke = newColor;
                ShouldRefreshThumbnails = true;
            }
        }
        // Set after the loop, so the chosen color is recorded even when no connector is selected.
        ArrowBorderColor = color;
    }

    [RelayCommand]
    private void ChangeArrowsBackgroundColor(Color color)
    {
        foreach (var connector in SelectedShapesAndConnections.OfType<IConnection>())
        {
            var newColor = new SolidColorBrush(color);
            if(connector is RadDiagramConnection conn && conn.Background != newColor)
            {
                conn.Background = newColor;
                ShouldRefreshThumbnails = true;
            }
        }
        ArrowBackgroundColor = color;
    }

    /// <summary>
    /// Each selected RadDiagramShape gets its own new brush, and thumbnails are flagged for any
    /// shape touched.
    /// </summary>
    [RelayCommand]
    private void ChangeShapesBorderColor(Color color)
    {
        foreach (var shape in SelectedShapesAndConnections.OfType<RadDiagramShape>())
        {
            shape.BorderBrush = new SolidColorBrush(color);
            ShouldRefreshThumbnails = true;
        }
        // ShapeBorderColor must be assigned before LoadToolBox, because the reload reads it.
        ShapeBorderColor = color;
        _ToolboxService.LoadToolBox(ShapeBackgroundColor, ShapeBorderColor);
    }

    /// <summary>
    /// Only stores the brush in ShapeBackground; unlike ChangeShapesBackgroundColor, it does not
    /// touch the selected shapes or the toolbox.
    /// </summary>
    [RelayCommand]
    private void ChangeShapeBackgroundColor(Color color)
    {
        ShapeBackground = new SolidColorBrush(color);
    }

    [RelayCommand]
    private void ChangePageBackgroundColor(Color color)
    {
        PageBackground = new SolidColorBrush(color);
    }

    /// <summary>
    /// The click is measured relative to DocumentManager.DiagramElement, so the manager receives
    /// coordinates in that element's space. Nothing happens without a document manager.
    /// </summary>
    internal void DocumentDoubleClicked(object sender, MouseButtonEventArgs e)
    {
        if (DocumentManager is not null)
        {
            var clickPosition = e.MouseDevice.GetPosition(DocumentManager.DiagramElement);
            DocumentManager.HandleDocumentDoubleClick(clickPosition);
        }
    }

    /// <summary>
    /// Recolors the selected shapes' backgrounds, then stores the color and reloads the toolbox
    /// with both current shape colors.
    /// </summary>
    [RelayCommand]
    private void ChangeShapesBackgroundColor(Color color)
    {
        foreach (var shape in SelectedShapesAndConnections.OfType<RadDiagramShape>())
        {
            // Color.FromRgb gives alpha 255, so only fully opaque white (255,255,255) is turned
            // into Transparent; a half-transparent white is kept. The swap sits inside the loop,
            // so with no shape selected white is stored as ShapeBackgroundColor unchanged.
            if (color == Color.FromRgb(255, 255, 255))
            { color = Colors.Transparent; }
            shape.Background = new SolidColorBrush(color);
            ShouldRefreshThumbnails = true;
        }

        ShapeBackgroundColor = color;
        _ToolboxService.LoadToolBox(ShapeBackgroundColor, ShapeBorderColor);
    }

    /// <summary>
    /// SelectedShape becomes the first RadDiagramShape in the selection, or null. It is set before
    /// the notifications because ShapeForegroundColor, ShapeIsBold and ShapeIsItalic read it.
    /// </summary>
    private void SelectedShapesAndConnections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        SelectedShape = SelectedShapesAndConnections.FirstOrDefault(x => x is RadDiagramShape);
        OnPropertyChanged(nameof(ShapeSelected));
        OnPropertyChanged(nameof(ShapeForegroundColor));
        OnPropertyChanged(nameof(ShapeIsBold));
        OnPropertyChanged(nameof(ShapeIsItalic));
        OnPropertyChanged(nameof(ConnectorSelected));
    }

    /// <summary>
    /// Tests for IShape rather than RadDiagramShape, so a selected IShape of another type makes
    /// this true while SelectedShape stays null.
    /// </summary>
    public bool ShapeSelected => SelectedShapesAndConnections.OfType<IShape>().Any();

    public bool ConnectorSelected => SelectedShapesAndConnections.OfType<IConnection>().Any();

    internal void FireImageEvent()
    {
        if (DocumentManager is null) return;
        DocumentManager.FireImageEvent();
    }

    /// <summary>
    /// SingleOrDefault returns null when no group has this header and throws if two groups share
    /// it. The lookup runs again on every read, and this getter raises no change notification.
    /// </summary>
    public ObservableCollection<GalleryItem> ShapeItems
    {
        get
        {
            var gallery = _ToolboxService.DiagramToolboxItems;
            var item = gallery.SingleOrDefault(item => item.Header == "Shapes");
            return item?.Items;
        }
    }

    /// <summary>
    /// Same lookup as ShapeItems, for the group whose header is "Flowchart".
    /// </summary>
    public ObservableCollection<GalleryItem> FlowChartItems
    {
        get
        {
            var gallery = _ToolboxService.DiagramToolboxItems;
            var item = gallery.SingleOrDefault(item => item.Header == "Flowchart");
            return item?.Items;
        }
    }

    /// <summary>
    /// Same lookup as ShapeItems, for the group whose header is "Arrows".
    /// </summary>
    public ObservableCollection<GalleryItem> ArrowItems
    {
        get
        {
            var gallery = _ToolboxService.DiagramToolboxItems;
            var item = gallery.SingleOrDefault(item => item.Header == "Arrows");
            return item?.Items;
        }
    }


    /// <summary>
    /// Any change to the editor content marks the thumbnails as stale.
    /// </summary>
    private void Editor_DocumentContentChanged(object? sender, EventArgs e)
    {
        ShouldRefreshThumbnails = true;
    }

    /// <summary>
    /// With several items selected, only the two validity flags are updated and the current font
    /// values stay as they are. With one item inside a selected group, the group decides validity,
    /// and size and family are copied only when the group agrees. With a single item outside a
    /// group, the size is always taken.
    /// </summary>
    public void Diagram_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // Update Font Control
        if (DocumentManager is not null)
        {
            var selectedDiagram = DocumentManager.SelectedDiagramItem;
            if (selectedDiagram is RadDiagramItem shape)
            {
                if (DocumentManager.IsMultipleItemsSelected)
                {
                    FontShapeSizeForGroupIsValid = DocumentManager.SelectedItemsFontsAreEqual(FontComparisonType.FontSize);
                    FontShapeFamilyForGroupIsValid = DocumentManager.SelectedItemsFontsAreEqual(FontComparisonType.FontFamily);
                }
                else
                {
                    // Matches only when the item has a parent group and that group is itself
                    // selected.
                    if (shape.ParentGroup is Telerik.Windows.Diagrams.Core.Group { IsSelected: true } group)
                    {
                        FontShapeSizeForGroupIsValid = DocumentManager.GroupFontsAreEqual(group, FontComparisonType.FontSize);
                        FontShapeFamilyForGroupIsValid = DocumentManager.GroupFontsAreEqual(group, FontComparisonType.FontFamily);

                        if (FontShapeSizeForGroupIsValid)
                        {
                            ShapeFontSize = shape.FontSize;
                        }

                        if (FontShapeFamilyForGroupIsValid)
                        {
                            // If the family is not a FontFamilyInfo, the previous ShapeFontFamily
                            // and FontFamily are kept.
                            var fontFamily = shape.FontFamily as FontFamilyInfo;

                            if (fontFamily != null)
                            {
                                ShapeFontFamily = fontFamily;
                                FontFamily = fontFamily;
                            }
                        }

                        OnPropertyChanged(nameof(ShapeFontSize));
                        OnPropertyChanged(nameof(ShapeFontFamily));

                        // A non-solid or missing foreground falls back to black.
                        var brush = shape.Foreground as SolidColorBrush;

                        if (brush == null)
                        {
                            brush = new SolidColorBrush(Colors.Black);
                        }

                        Foreground = brush;
                    }
                    else
                    {
                        // A single ungrouped item always counts as a valid size; the family
                        // validity flag is left as it was.
                        FontShapeSizeForGroupIsValid = true;
                        ShapeFontSize = shape.FontSize;

                        OnPropertyChanged(nameof(ShapeFontSize));
                        OnPropertyChanged(nameof(ShapeFontFamily));

                        var fontFamily = shape.FontFamily as FontFamilyInfo;

                        if (fontFamily != null)
                        {
                            ShapeFontFamily = fontFamily;
                            FontFamily = fontFamily;
                        }

                        var brush = shape.Foreground as SolidColorBrush;

                        if (brush == null)
                        {
                            brush = new SolidColorBrush(Colors.Black);
                        }

                        Foreground = brush;
                    }
                }
            }
        }

        // Runs on every selection change, even without a document manager, so the group command
        // re-checks whether it can execute.
        GroupShapesCommand.NotifyCanExecuteChanged();
    }

    #region IRecipient<NewProjectMessage> Members

    /// <summary>
    /// Starting a new project empties the list of external PDFs.
    /// </summary>
    void IRecipient<NewProjectMessage>.Receive(NewProjectMessage message)
    {
        ClearExternalPdfList();
    }
    #endregion


    public bool IsDropping { get; private set; }

    /// <summary>
    /// Drops are refused while IsDropping is true; the event argument is not inspected.
    /// </summary>
    private bool CanDropFile(DragEventArgs arg) => !IsDropping;

    /// <summary>
    /// Created on first read and cached in _FontSizes. In each entry the second number is 4/3 of
    /// the first, for example 12 and 16, or 72 and 96.
    /// </summary>
    public ObservableCollection<FontSize> FontSizes =>
        _FontSizes ??= new ObservableCollection<FontSize>
        {
            new(8, 10.67),
            new(9, 12),
            new(10, 13.34),
            new(11, 14.67),
            new(12, 16),
            new(14, 18.67),
            new(16, 21.33),
            new(18, 24),
            new(20, 26.67),
            new(22, 29.33),
            new(24, 32),
            new(26, 34.67),
            new(28, 37.33),
            new(36, 48),
            new(48, 64),
            new(72, 96)
        };

    /// <summary>
    /// Rounds the input to the nearest whole number, matches it against each entry's Size and
    /// returns that entry's Value. For example, 11.6 rounds to 12 and returns the value paired with
    /// 12. A size not in the list, such as 13.2 (rounds to 13), returns 13.2 unchanged. Math.Round
    /// rounds halves to even, so 10.5 matches 10.
    /// </summary>
    public double GetFontSizeFromPoint(double pointValue)
    {
        var roundedSize = pointValue;
        var fontSize = FontSizes.SingleOrDefault(x => x.Size.Equals((int)Math.Round(roundedSize)));
        return fontSize is null ? roundedSize : fontSize.Value;
    }

    /// <summary>
    /// Red when no RadDiagramShape is selected or its foreground is not a SolidColorBrush.
    /// </summary>
    public Color ShapeForegroundColor =>
        SelectedShape is not RadDiagramShape shape || shape.Foreground is not SolidColorBrush brush
            ? Colors.Red
            : brush.Color;

    /// <summary>
    /// False with no selected RadDiagramShape; only the Italic style counts, so Oblique reads as
    /// false.
    /// </summary>
    public bool ShapeIsItalic =>
        SelectedShape is RadDiagramShape shape && shape.FontStyle == System.Windows.FontStyles.Italic;

    /// <summary>
    /// Only exactly Bold counts; SemiBold or ExtraBold read as false.
    /// </summary>
    public bool ShapeIsBold =>
        SelectedShape is RadDiagramShape shape && shape.FontWeight == System.Windows.FontWeights.Bold;

    /// <summary>
    /// Setting true adds one and setting false subtracts one, so the property stays true until
    /// every true has been matched by a false. Interlocked makes the count change atomic, but the
    /// change notification is raised on the caller's thread.
    /// </summary>
    public bool GeneratingThumbnails
    {
        get => _GeneratingThumbnails > 0;
        set
        {
            Interlocked.Add(ref _GeneratingThumbnails, value ? 1 : -1);
            OnPropertyChanged(nameof(GeneratingThumbnails));
        }
    }

    public bool ShouldSkipNextScroll { get; set; }

    public object TargetObject { get; set; }
}
