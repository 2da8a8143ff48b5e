/*
 * Configures an advanced, license-tagged output node whose run is handed to a
 * FrameAverageExecutionProcessor. Only its three bool options are serialized. CreateData snapshots
 * those options together with the name, the output path and each input's data. GetProcessor wraps
 * that snapshot with services resolved from the Locator.
 */
using System.ComponentModel;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Opt-in serialization writes only the JsonProperty members below. Name is not stored and is
/// rebuilt from the localized type name in each construction.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Description("Frame Average")]
[Localization(LocalizationKey.MiddleNode_FrameAverageOutput_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.FrameAverageOutputNode)]
public class FrameAverageOutputNode : OutputNode, IConsumeAllInputs, ICanAlignImages, ICanSendOutputToFileList, IIsImageOutput
{
    public FrameAverageOutputNode(IDialogService dialogService,
                                  ILocalizer stringLocalizer,
                                  IOptionsMonitor<WorkflowOptions> settings)
        : base(dialogService, stringLocalizer, settings)
    {
        Name = this.GetType().GetLocalizedDisplayName(stringLocalizer);
        // New nodes send output to the file list pane by default, while AlignImages and QuickAlign
        // start false.
        SendOutputToFileListPane = true;
    }


    [JsonProperty(PropertyName = "AlignImages")]
    public bool AlignImages { get; set; }

    [JsonProperty(PropertyName = "QuickAlign")]
    public bool QuickAlign { get; set; }

    [JsonProperty(PropertyName = "SendOutputToFileListPane")]
    public bool SendOutputToFileListPane { get; set; }


    public override string Name { get; }


    /// <summary>
    /// The cast expects GetData to yield a FrameAverageOutputNodeData, the type CreateData builds.
    /// Any other type throws InvalidCastException. The temp file manager, service provider and
    /// logger are resolved from the Locator on every call.
    /// </summary>
    public override ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs) => new FrameAverageExecutionProcessor(graphs, (FrameAverageOutputNodeData)GetData(),
                                                                                                                              Locator.GetRequiredService<ITempFileManager>(),
                                                                                                                              Locator.GetRequiredService<IServiceProvider>(),
                                                                                                                              Locator.GetRequiredService<ILogger<FrameAverageExecutionProcessor>>());

    /// <summary>
    /// The node reports no video settings and no audio settings.
    /// </summary>
    public override bool HasVideoSettings() => false;

    public override bool HasAudioSettings() => false;

    /// <summary>
    /// GetData is called on every input here, so the array captures each input's state at the
    /// moment the data is created, in the order of Inputs.
    /// </summary>
    protected override INodeData CreateData() => new FrameAverageOutputNodeData(this,
                                                                                AlignImages,
                                                                                QuickAlign,
                                                                                Name,
                                                                                [.. Inputs.Select(x => x.GetData())],
                                                                                OutputPath);
}
