/*
 * Sets up an output node whose run is handled by a FrameMd5ReportProcessor. CreateData copies the
 * inherited transcoding and output settings into a FrameMd5OutputNodeData. GetProcessor casts the
 * node's data back to that type and pairs it with the temp file manager, service provider and
 * logger taken from the Locator. Both settings checks report false.
 */
using System.ComponentModel;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// The Description text differs from the class name. The visible Name is taken from the localized
/// OutputNode_FrameHashCsv_Text string instead.
/// </summary>
[Description("FrameHashCsv")]
public class FrameMd5OutputNode : OutputNode, INeedBaseInputNode
{
    public FrameMd5OutputNode(IDialogService dialogService,
                              ILocalizer stringLocalizer,
                              IOptionsMonitor<WorkflowOptions> settings)
        : base(dialogService, stringLocalizer, settings)
    {
        Name = stringLocalizer.GetString(LocalizationKey.OutputNode_FrameHashCsv_Text);
    }


    public override string Name { get; }



    /// <summary>
    /// The cast succeeds only when GetData yields a FrameMd5OutputNodeData, the type CreateData
    /// builds. Any other type throws InvalidCastException. Services are resolved anew on each call.
    /// </summary>
    public override ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs) => new FrameMd5ReportProcessor(graphs, (FrameMd5OutputNodeData)GetData(),
                                                                                                                       Locator.GetRequiredService<ITempFileManager>(),
                                                                                                                       Locator.GetRequiredService<IServiceProvider>(),
                                                                                                                       Locator.GetRequiredService<ILogger<FrameMd5ReportProcessor>>());

    /// <summary>
    /// Both checks return false, and CreateData passes this false result along with the data.
    /// </summary>
    public override bool HasVideoSettings() => false;

    public override bool HasAudioSettings() => false;

    /// <summary>
    /// Each `is { } x ? x : null` passes the property's value when it is non-null and null
    /// otherwise. The inherited codec, compression, pixel format, frame rate and GOP values are
    /// copied as they stand, even though HasVideoSettings() is always false here.
    /// </summary>
    protected override INodeData CreateData() => new FrameMd5OutputNodeData(this,
                                                                            TranscodeVideo is { } video ? video : null,
                                                                            OutputPath,
                                                                            Name,
                                                                            OutputCodec,
                                                                            Compression,
                                                                            PixelFormat,
                                                                            InputFrameRate,
                                                                            FrameRate,
                                                                            GopInterval,
                                                                            TranscodeAudio is { } audio ? audio : null,
                                                                            HasVideoSettings(),
                                                                            IgnoreDeltaFrames,
                                                                            H264Preset is { } preset ? preset : null,
                                                                            IsBestPerformance,
                                                                            H264ForceEvenSize,
                                                                            SetMaxMuxCacheSize);
}
