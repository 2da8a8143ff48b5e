/*
 * Output node for the standard path. The constructor sets quality flags, and the Name getter picks
 * a standard or custom label from the codec. GetProcessor builds a StandardExecutionProcessor from
 * the node's execution graphs. CreateData fills in a default output path from the workflow
 * settings when none is set. The file-dialog extensions come from the node extension service based
 * on the node's inputs; when it returns none, the base dialog data is used instead.
 */
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Buffers;
using System.ComponentModel;
using INPUT.Services.Workflows;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
[Description(nameof(StandardOutputNode))]
public class StandardOutputNode : FfmpegOutputNode
{
    private readonly INodeExtensionService _NodeExtensionService;

    public StandardOutputNode(IDialogService dialogService, ILocalizer stringLocalizer, IOptionsMonitor<WorkflowOptions> settings, INodeExtensionService nodeExtensionService)
        : base(dialogService, stringLocalizer, settings)
    {
        // The extension service is used in GetDialogData, which also runs from CreateData, so a
        // null service is rejected here.
        _NodeExtensionService = nodeExtensionService ?? throw new ArgumentNullException(nameof(nodeExtensionService));
        // These defaults select best performance rather than best quality, show the quality
        // selector, and mark the node as a standard node.
        ShowQualitySelector = true;
        IsBestQuality = false;
        IsBestPerformance = true;
        IsStandardNode = true;
    }

    public override string Name
    {
        get
        {
            // A codec that is set but has no description gets the custom label. A default codec,
            // or one with a description, gets the standard label.
            if (OutputCodec != default(OutputCodec) && string.IsNullOrEmpty(OutputCodec.GetDescription()))
            {
                return _StringLocalizer.GetString(LocalizationKey.OutputNode_Custom_Text);
            }

            return _StringLocalizer.GetString(LocalizationKey.OutputNode_StandardOutput_Text);
        }
    }

    public override ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs)
    {
        INodeData nodeData;
        // GetExecutionGraphs returns the graphs together with this node's data. That data is cast
        // to StandardOutputNodeData, so it must come from the CreateData below; any other type
        // throws InvalidCastException.
        return new StandardExecutionProcessor(this.GetExecutionGraphs(out nodeData), (StandardOutputNodeData)nodeData, Locator.GetRequiredService<ITempFileManager>(), Locator.GetRequiredService<IServiceProvider>(), Locator.GetRequiredService<ILogger<StandardExecutionProcessor>>());
    }

    public override bool HasAudioSettings()
    {
        return false;
    }

    protected override INodeData CreateData()
    {
        string outputPath = OutputPath;
        // With no explicit path, the best save directory and the default file name are combined,
        // and the dialog's default extension is ensured on the result. If either setting is empty,
        // the path becomes an empty string rather than null.
        if (outputPath == null)
        {
            string saveDirectory = _Settings.CurrentValue.BestSaveDirectory();
            string fileName = _Settings.CurrentValue.DefaultOutputFileName;
            if (!string.IsNullOrEmpty(saveDirectory) && !string.IsNullOrEmpty(fileName))
            {
                outputPath = PathHelper.EnsureExtension(Path.Combine(saveDirectory, fileName), GetDialogData().DefaultExtension);
            }
            else
            {
                outputPath = string.Empty;
            }
        }

        return new StandardOutputNodeData(this, TranscodeVideo, outputPath, Name, OutputCodec, Compression, PixelFormat, InputFrameRate, FrameRate, GopInterval, TranscodeAudio, HasVideoSettings(), IgnoreDeltaFrames, H264Preset, IsBestPerformance, CopyToFilePath, H264ForceEvenSize, SendOutputToFileListPane, SetMaxMuxCacheSize, MovFastStart);
    }

    protected override DialogData GetDialogData()
    {
        // The extensions depend on the current inputs, so the list is rebuilt from a snapshot of
        // Inputs on every call.
        List<string> extensions = _NodeExtensionService.GetExtensions([.. Inputs]);
        if (extensions.Count == 0)
        {
            return base.GetDialogData();
        }

        // Extensions are lowercased with the invariant culture before they are handed to the
        // dialog.
        return new DialogData(extensions.Select(x => x.ToLowerInvariant()).ToArray());
    }
}
