/*
 * Backs a dialog that edits a canvas editor node's settings. The constructor copies the node's
 * size, colours, text and flags into observable properties and wraps each of the node's ordered
 * items in an InputVideoViewModel held in Inputs. Images for those inputs load asynchronously
 * after construction, and LayoutTiles then writes their sizes back into Inputs, plus positions if
 * the node had none yet. Commands reorder, retile, rescale and lock the inputs. Size or position
 * changes on any input keep the minimum canvas size in step with the furthest tile edge.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Data;
using INPUT.Collections;
using INPUT.ComponentModel.Validation;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.ViewModels.Dialogs;

public partial class CanvasEditorSettingsViewModel : DialogViewModel, IHandleKeyPress
{
    private static readonly Color _DefaultTextBackground = Colors.LightSeaGreen;
    private static readonly Color _DefaultCanvasBackground = Colors.LightGray;
    private static readonly Color _DefaultTextForecolor = Colors.White;
    /// <summary>
    /// Fallback padding when CanvasPadding is not an integer, and fallback minimum canvas size
    /// while Inputs is still null.
    /// </summary>
    private const int InitialPadding = 10;
    
    private readonly IBitmapService _BitmapService;
    
    public INode Node { get; }
    
    public bool PositionsCalculated { get; set; } = false;

    public ConcurrentCollection<InputVideoViewModel> Inputs { get; private set; }

    /// <summary>
    /// Size and padding are held as text and checked by IntegerValidation and Required, with errors
    /// reported through NotifyDataErrorInfo; Padding parses the text again wherever a number is
    /// needed.
    /// </summary>
    [ObservableProperty, NotifyDataErrorInfo, IntegerValidation, Required,
     Display(Name = nameof(Resources.CanvasEditorDialog_Height_Text), ResourceType = typeof(Resources))]
    private string _CanvasHeight;

    [ObservableProperty, NotifyDataErrorInfo, IntegerValidation, Required,
     Display(Name = nameof(Resources.CanvasEditorDialog_Width_Text), ResourceType = typeof(Resources))]
    private string _CanvasWidth;

    [ObservableProperty, NotifyDataErrorInfo, IntegerValidation, Required,
     Display(Name = nameof(Resources.CanvasEditorDialog_Padding_Text), ResourceType = typeof(Resources))]
    private string _CanvasPadding;

    [ObservableProperty]
    private double _MinCanvasWidth;

    [ObservableProperty]
    private double _MinCanvasHeight;

    [ObservableProperty]
    private Color _CanvasColor;

    [ObservableProperty]
    private string _CanvasText;

    [ObservableProperty]
    private int _CanvasTextFontSize;

    [ObservableProperty]
    private Color _CanvasTextForecolor;

    [ObservableProperty]
    private Color _CanvasTextBackground;

    [ObservableProperty]
    private Point _CanvasTextPosition;

    [ObservableProperty]
    private bool _ScaleInputs;

    [ObservableProperty]
    private bool _AlignInputs;

    [ObservableProperty]
    private bool _HoldGapFrames;

    /// <summary>
    /// Changing the selection re-evaluates whether the front and back commands can run.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(SendSelectedTileToBackCommand)),
     NotifyCanExecuteChangedFor(nameof(BringSelectedTileToFrontCommand))]
    private int? _SelectedTileIndex;

    [ObservableProperty]
    private bool _IsLocked;

    [ObservableProperty]
    private bool _IsInitializing;

    public CanvasEditorSettingsViewModel(
        CanvasEditorNode node, IBitmapService bitmapService, IMessenger messenger, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        // Stays true until OnLoadImages has laid out the loaded images.
        IsInitializing = true;

        _BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));

        Node = node ?? throw new ArgumentNullException(nameof(node));

        var canvasSize = node.CanvasSize;

        CanvasHeight = canvasSize.Height;
        CanvasWidth = canvasSize.Width;
        PositionsCalculated = node.PositionsCalculated;

        CanvasColor = node.BackgroundColor ?? _DefaultCanvasBackground;
        CanvasText = node.CanvasText;
        CanvasTextFontSize = node.CanvasTextFontSize;
        CanvasTextForecolor = node.CanvasTextForecolor ?? _DefaultTextForecolor;
        CanvasTextBackground = node.CanvasTextBackground ?? _DefaultTextBackground;
        CanvasTextPosition = node.CanvasTextPosition ?? new(0, 0);

        ScaleInputs = node.ScaleInputs;
        AlignInputs = node.AlignInputs;
        HoldGapFrames = node.HoldGapFrames;

        CanvasPadding = node.CanvasPadding ?? InitialPadding.ToString(CultureInfo.InvariantCulture);

        var graphs = node.Graphs.ToList();
        var inputs = new ConcurrentCollection<InputVideoViewModel>();

        foreach (var input in node.OrderedItems.Select(x =>
                 {
                     // Each ordered item picks its graph by NodePathIndex, so the item order
                     // decides the order of Inputs.
                     var input = new InputVideoViewModel(graphs[x.NodePathIndex], x.Location) { NodePathIndex = x.NodePathIndex };
                     // Subscribed so that later size or position changes of any input update
                     // MinCanvasWidth and MinCanvasHeight.
                     input.PropertyChanged += OnInputPropertyChanged;

                     return input;
                 }))
        {
            inputs.Add(input);
        }

        Inputs = inputs;

        // Cleared so that the LockObjects call below toggles it to true, which sets IsEnabled to
        // true on every input.
        IsLocked = false;

        // Not awaited, so the constructor goes on to LockObjects and validation before any image
        // has loaded.
        OnLoadImages();

        LockObjects();

        // Surfaces errors in the values copied from the node as soon as the dialog opens.
        ValidateAllProperties();
    }

    /// <summary>
    /// Invalid text falls back to InitialPadding; for example "abc" gives 10 while "25" gives 25.
    /// </summary>
    private int Padding => int.TryParse(CanvasPadding, out var padding) ? padding : InitialPadding;

    private void OnInputPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        switch (args.PropertyName)
        {
            case nameof(InputVideoViewModel.Right):
            case nameof(InputVideoViewModel.Width):
            case nameof(InputVideoViewModel.Bottom):
            case nameof(InputVideoViewModel.Height):
                // The minimum is the furthest right and bottom edge over all inputs; while Inputs
                // is null the result is InitialPadding.
                MinCanvasWidth = Inputs?.Max(i => i.Right) ?? InitialPadding;
                MinCanvasHeight = Inputs?.Max(i => i.Bottom) ?? InitialPadding;
                break;
        }
    }

    [RelayCommand]
    private void LockObjects()
    {
        // The new IsLocked value is copied to every input's IsEnabled.
        IsLocked = !IsLocked;

        Inputs.ForEach(x => x.IsEnabled = IsLocked);
    }

    [RelayCommand]
    private void TileInputs()
    {
        // Recomputes sizes and positions of all tiles, and LayoutTiles then fits the canvas around
        // them.
        LayoutTiles(Inputs.Select(x => x.Image).GetTiledData(ScaleInputs, Padding), true);
    }

    [RelayCommand(CanExecute = nameof(CanBringSelectedTileToFront))]
    private void BringSelectedTileToFront()
    {
        if (SelectedTileIndex is not { } selectedIndex)
        {
            return;
        }

        // The last index counts as the front. With four inputs and tile 1 selected, tile 1 moves
        // to index 3 and the selection follows it, which refreshes both commands' CanExecute.
        var count = Inputs.Count;

        Inputs.Move(selectedIndex, count - 1);
        SelectedTileIndex = count - 1;
    }

    [RelayCommand(CanExecute = nameof(CanSendSelectedTileToBack))]
    private void SendSelectedTileToBack()
    {
        if (SelectedTileIndex is not { } selectedIndex)
        {
            return;
        }

        Inputs.Move(SelectedTileIndex.Value, 0);

        SelectedTileIndex = 0;
    }

    /// <summary>
    /// True only when a tile is selected and it is not already last.
    /// </summary>
    private bool CanBringSelectedTileToFront => SelectedTileIndex is { } selectedIndex && selectedIndex < Inputs.Count - 1;

    /// <summary>
    /// True only for a selected index above 0, since index 0 is already the back.
    /// </summary>
    private bool CanSendSelectedTileToBack => SelectedTileIndex is not null and > 0;

    [RelayCommand]
    private void ScaleImageInputs()
    {
        var tileData = Inputs.Select(x => x.Image).GetTiledData(ScaleInputs, Padding);

        // Only sizes are applied, so tiles keep their places. The canvas is then sized to the
        // furthest edge plus Padding; for example, a rightmost edge of 630 with padding 10 gives a
        // width of "640".
        LayoutTiles(tileData, false);

        // Guards Max, which throws on an empty sequence.
        if (Inputs.Any())
        {
            CanvasWidth = (Inputs.Max(x => x.Right) + Padding).ToString(CultureInfo.InvariantCulture);
            CanvasHeight = (Inputs.Max(x => x.Bottom) + Padding).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Applies tile data to Inputs by position, so the first item updates Inputs[0], and so on;
    /// tileData must not hold more items than Inputs. Width and height are copied only when the
    /// tile has an image, and X, Y, Column and Row only when setPositions is true.
    /// </summary>
    private void LayoutTiles(IEnumerable<TileData> tileData, bool setPositions)
    {
        InputVideoViewModel input = null;
        var index = 0;

        foreach (var item in tileData.ToList())
        {
            input = Inputs[index++];

            input.Image = item.Image;

            if (input.Image != null)
            {
                input.Width = item.Width;
                input.Height = item.Height;
            }

            if (!setPositions)
            {
                continue;
            }

            input.X = item.X;
            input.Y = item.Y;
            input.Column = item.Column;
            input.Row = item.Row;
        }

        // Raised for the whole collection so bindings on Inputs refresh after the in-place
        // changes.
        OnPropertyChanged(nameof(Inputs));

        // Becomes true whether or not positions were written by this call.
        PositionsCalculated = true;

        if (!setPositions)
        {
            return;
        }

        // Canvas size changes only when positions were written: it becomes the outermost tile
        // edges plus Padding.
        if (Inputs.Any())
        {
            var width = Inputs.Max(x => x.Right) + Padding;

            CanvasWidth = width.ToString(CultureInfo.InvariantCulture);
        }

        if (Inputs.Any())
        {
            var height = Inputs.Max(x => x.Bottom) + Padding;

            CanvasHeight = height.ToString(CultureInfo.InvariantCulture);
        }
    }

    private async void OnLoadImages()
    {
        // Each input's execution graph is handed to the bitmap service, which renders and tiles
        // them using the current ScaleInputs and Padding.
        var tasks = Inputs.Select(x => x.Graph).Select(x => x.GetExecutionGraph()).GetTiledData(_BitmapService, ScaleInputs, Padding).ConfigureAwait(false);
        var results = await tasks;

        // Positions are written only if the node had none yet, so a saved layout keeps its places
        // and just takes the new image sizes.
        LayoutTiles(results, !PositionsCalculated);

        IsInitializing = false;
    }

    public Task OnKeyPress(KeyEventArgs e)
    {
        if (e.Key != Key.L)
        {
            return Task.CompletedTask;
        }
        
        // Only Ctrl+L toggles the lock and is marked handled; a plain L passes through unhandled.
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            LockObjects();

            e.Handled = true;
        }

        return Task.CompletedTask;
    }
}
