/*
 * Builds the node that places several ordered inputs on one canvas and turns its settings into
 * CanvasEditorNodeData. Placement comes from one of two sources. The settings dialog writes
 * positions and sizes into OrderedItems. EnsurePositionsCalculated tiles the inputs' execution
 * graphs automatically and records that with PositionsCalculated. Changing the inputs clears that
 * flag so the next call tiles again. GetData copies settings and input order into a new node data
 * object, and EnsurePositionsCalculated then fills canvas size and per-input placement into that
 * same object.
 */
using Norderio.Ffmpeg.Extensions;
using INPUT.Common.Telemetry;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Settings;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

namespace INPUT.ViewModels.Nodes;

[Description("Canvas Editor")]
[Localization(LocalizationKey.MiddleNode_CanvasEditor_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.Node_Canvas_Editor)]
[ShowImagePreview]
public class CanvasEditorNode(
) : OrderedConsumingNode<CanvasInput>, IEnsurePositionsCalculated, INode
{
    /// <summary>
    /// True when OrderedItems already holds locations and sizes for the current inputs; while
    /// false, EnsurePositionsCalculated retiles and overwrites both OrderedItems and CanvasSize.
    /// </summary>
    [Localization(LocalizationKey.MiddleNode_CanvasEditor_PositionsCalculated_Text)]
    [JsonProperty(PropertyName = nameof(PositionsCalculated))]
    public bool PositionsCalculated { get; set; }

    /// <summary>
    /// Set either by the dialog's width and height or by automatic tiling, where it becomes the
    /// bounding extent of all tiles.
    /// </summary>
    [Localization(LocalizationKey.MiddleNode_CanvasEditor_CanvasSize_Text)]
    [JsonProperty(PropertyName = nameof(CanvasSize))]
    [AllowUnset]
    [UpdatesPreviewImage]
    public FfmpegSize CanvasSize { get; set; }

    [Localization(LocalizationKey.Size_Text)]
    [JsonProperty(PropertyName = nameof(Size))]
    [AllowUnset]
    [UpdatesPreviewImage]
    public FfmpegSize Size { get; set; }

    [JsonProperty(PropertyName = nameof(BackgroundColor))]
    public Color? BackgroundColor { get; set; }

    [JsonProperty(PropertyName = nameof(CanvasText))]
    public string? CanvasText { get; set; }

    [JsonProperty(PropertyName = nameof(CanvasTextForecolor))]
    public Color? CanvasTextForecolor { get; set; }

    [JsonProperty(PropertyName = nameof(CanvasTextBackground))]
    public Color? CanvasTextBackground { get; set; }

    [JsonProperty(PropertyName = nameof(CanvasTextFontSize))]
    public int CanvasTextFontSize { get; set; } = 20;

    [JsonProperty(PropertyName = nameof(CanvasTextPosition))]
    public System.Windows.Point? CanvasTextPosition { get; set; }

    /// <summary>
    /// Kept as text; tiling parses it as an integer, so "25" gives 25 pixels while null or "abc"
    /// falls back to 10.
    /// </summary>
    [JsonProperty(PropertyName = nameof(CanvasPadding))]
    public string? CanvasPadding { get; set; }

    [JsonProperty(PropertyName = nameof(ScaleInputs))]
    public bool ScaleInputs { get; set; } = true;

    [JsonProperty(PropertyName = nameof(AlignInputs))]
    public bool AlignInputs { get; set; } = true;

    [JsonProperty(PropertyName = nameof(HoldGapFrames))]
    public bool HoldGapFrames { get; set; }

    public override bool ShowSettings { get; } = true;

    protected override void OnInputsChanged(IList<INode> newInputs)
    {
        base.OnInputsChanged(newInputs);

        // The existing locations describe the old set of inputs, so clearing the flag makes the
        // next EnsurePositionsCalculated compute a fresh layout.
        PositionsCalculated = false;
    }

    protected override INodeData CreateData()
    {
        // Passes an empty context, so OrderedInputs has no precomputed data from other nodes to
        // draw on.
        return ((INode)this).GetData(new Dictionary<INode, INodeData>());
    }

    INodeData INode.GetData(
        IReadOnlyDictionary<INode, INodeData> nodeDataContext
    )
    {
        var nodeData = new CanvasEditorNodeData(
            source: this,
            canvasSize: CanvasSize,
            backgroundColor: BackgroundColor.ToInputColor(),
            canvasText: CanvasText,
            canvasTextForecolor: CanvasTextForecolor.ToInputColor(),
            canvasTextFontSize: CanvasTextFontSize,
            canvasTextPosition: CanvasTextPosition.ConvertSystemPointToLibPoint(),
            outputTypes: OutputTypes,
            files: OrderedInputs(nodeDataContext)
        )
        {
            ScaleInputs = ScaleInputs,
            CanvasPadding = CanvasPadding,
            AlignInputs = AlignInputs,
            HoldGapFrames = HoldGapFrames
        };

        // Records, in display order, which graph index each slot came from.
        nodeData.OrderedInputIndexes = OrderedItems
            .Select(x => x.NodePathIndex)
            .ToList();

        return nodeData;
    }

    public void EnsurePositionsCalculated(CanvasEditorNodeData nodeData)
    {
        // Services are resolved on every call, even when the cached layout is reused.
        Locator.GetRequiredServices<IBitmapService, ITaskRunner>(out var bitmapService, out var taskRunner);

        if (!PositionsCalculated)
        {
            // Default gap between tiles when CanvasPadding does not parse.
            var padding = 10;
            if (int.TryParse(nodeData.CanvasPadding, out var result))
            {
                padding = result;
            }

            // Materialized so the lambda below can index graphs by NodePathIndex.
            var graphs = Graphs.ToList();

            // Blocks twice on Result: the inner wait is for GetTiledData and the outer wait is for
            // the task runner, so this method returns only after tiling has finished.
            var tileInfo = taskRunner.RunAsync<IReadOnlyList<TileData>>(
                () => OrderedItems
                    .Select(x => graphs[x.NodePathIndex].GetExecutionGraph())
                    .GetTiledData(bitmapService, nodeData.ScaleInputs, padding)
                    .Result
            ).Result;

            // Zip pairs items with tiles by position, so the tile list must come back in
            // OrderedItems order; with unequal counts the result keeps only the shorter length.
            OrderedItems = OrderedItems.Zip(tileInfo, (input, tile) => input with
            {
                Location = new System.Windows.Point(tile.X, tile.Y),
                Size = new(
                    Width: tile.Width,
                    Height: tile.Height
                )
            }).ToList();

            // The canvas spans from the origin to the furthest tile edges, e.g. tiles with rights
            // 330 and 650 and bottoms 250 and 240 give 650 by 250.
            CanvasSize = new FfmpegSize(
                width: tileInfo.Max(x => x.Right),
                height: tileInfo.Max(x => x.Bottom)
            );

            PositionsCalculated = true;
        }

        // Runs whether or not tiling happened, so node data also picks up layouts set through the
        // dialog.
        nodeData.CanvasSize = CanvasSize;

        nodeData.InputData = OrderedItems.Select(x => new CanvasEditorInputData(source: x)
        {
            Location = x.Location.ConvertSystemPointToLibPoint(),
            Size = x.Size
        })
        .ToList();
    }

    /// <summary>
    /// Opens the settings dialog with this node as its source and copies every edited value back
    /// only when the dialog returns true.
    /// </summary>
    private async Task OpenEditor()
    {
        Locator.GetRequiredServices<ITelemetry, IDialogService, IServiceProvider>(
            out var telemetry,
            out var dialogService,
            out var serviceProvider
        );

        telemetry.TrackPageView("CanvasEditorSettingsModal");

        var viewModel = ActivatorUtilities.CreateInstance<CanvasEditorSettingsViewModel>(
            serviceProvider,
            this
        );

        // With ConfigureAwait(false), the property updates below may run off the calling thread.
        var result = await dialogService.ShowDialog(viewModel).ConfigureAwait(false);

        if (result)
        {
            // The dialog decides whether its layout counts as calculated, which governs whether
            // automatic tiling later overwrites it.
            this.PositionsCalculated = viewModel.PositionsCalculated;
            this.CanvasSize = new FfmpegSize
            {
                Height = viewModel.CanvasHeight,
                Width = viewModel.CanvasWidth
            };
            this.CanvasText = viewModel.CanvasText;
            this.CanvasTextFontSize = viewModel.CanvasTextFontSize;
            this.CanvasTextForecolor = viewModel.CanvasTextForecolor;
            this.CanvasTextBackground = viewModel.CanvasTextBackground;
            this.CanvasTextPosition = viewModel.CanvasTextPosition;
            this.BackgroundColor = viewModel.CanvasColor;
            this.ScaleInputs = viewModel.ScaleInputs;
            this.AlignInputs = viewModel.AlignInputs;
            this.HoldGapFrames = viewModel.HoldGapFrames;
            this.CanvasPadding = viewModel.CanvasPadding;

            // Rebuilds OrderedItems in the dialog's order, renumbering Index from 0 while keeping
            // each input's NodePathIndex.
            OrderedItems = viewModel.Inputs
                .Select((x, i) => new CanvasInput
                {
                    Index = i,
                    NodePathIndex = x.NodePathIndex,
                    Location = new System.Windows.Point(x.X, x.Y),
                    Size = new(
                        Width: x.Width,
                        Height: x.Height
                    )
                })
                .ToList();
        }
    }
}
