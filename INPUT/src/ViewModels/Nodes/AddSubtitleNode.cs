/*
 * Builds the data for a node that adds a chosen subtitle stream, and lets the user pick that
 * stream in a settings dialog. CreateData reads SubtitleStreamNode, which OnShowSettings sets once
 * the dialog is confirmed. If the stream's file is a VTT file, the file is converted to an ASS
 * file and the stream and file data are rebuilt around the new path. Otherwise the stream's own
 * data is passed through unchanged.
 */
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.Utilities;
using INPUT.ViewModels.Dialogs.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Nodes;

[Description("Add Subtitle"), Localization.Localization(LocalizationKey.MiddleNode_AddSubtitle_Text), NodeType(NodeTypeEnum.Advanced), NodeDescription(LicenseFeature.AddSubtitleNode)]
public class AddSubtitleNode : BaseNode
{
    #region Visual
    private StreamInputNode _SubtitleStreamNode;
    public override bool ShowSettings => true;

    [JsonProperty(PropertyName = "SubtitleStream")]
    public StreamInputNode SubtitleStreamNode
    {
        get => _SubtitleStreamNode;
        set => SetProperty(ref _SubtitleStreamNode, value);
    }
    #endregion
    protected override INodeData CreateData()
    {
        // Returns null while no stream is selected, so the node yields no data until a stream has
        // been chosen.
        StreamInputNode subtitleNode = SubtitleStreamNode;
        if (subtitleNode == null)
        {
            return null;
        }

        string path = subtitleNode.FileNode.FilePath;
        // Conversion runs only for VTT paths. If the converter returns null or the stream data has
        // no file data, control falls through to the unconverted data below.
        if (path != null && VttDistributedAssConverter.IsVttFile(path))
        {
            string newAssPath = VttDistributedAssConverter.ConvertToCornerAss(path);
            if (newAssPath != null && subtitleNode.GetData() is StreamInputNodeData streamData && streamData.FileNodeData != null)
            {
                // Copies each field of the original file data except the file path, which becomes
                // the converted ASS path. OriginalFilePath keeps its old value.
                FileInputNodeData convertedFileData = new FileInputNodeData(streamData.FileNodeData.Source, streamData.FileNodeData.Name, streamData.FileNodeData.ForceInputCodec, streamData.FileNodeData.InputFrameRate, streamData.FileNodeData.OutputTypes, streamData.FileNodeData.NodeMetadata, newAssPath, streamData.FileNodeData.OriginalFilePath, streamData.FileNodeData.State, streamData.FileNodeData.NodeVersion, streamData.FileNodeData.PreviewImage);
                // The stream data is rebuilt the same way, so its file data is the only part that
                // differs.
                StreamInputNodeData convertedStreamData = new StreamInputNodeData(streamData.Source, streamData.Name, streamData.ForceInputCodec, streamData.InputFrameRate, streamData.OutputTypes, streamData.NodeMetadata, convertedFileData, streamData.Stream, streamData.State, streamData.PreviewImage);
                return new AddSubtitleNodeData(this, convertedStreamData);
            }
        }
        return new AddSubtitleNodeData(this, subtitleNode.GetData());
    }

    protected override async Task OnShowSettings()
    {
        Locator.GetRequiredServices<ITelemetry, IDialogService, IServiceProvider>(out ITelemetry telemetry, out IDialogService dialogService, out IServiceProvider services);

        telemetry.TrackPageView("/Frame/Node/AddSubtitleSettingsPopout");

        AddSubtitleSettingsViewModel vm = ActivatorUtilities.CreateInstance<AddSubtitleSettingsViewModel>(services, this);

        // Cancelling the dialog leaves the current subtitle stream unchanged.
        if (!await dialogService.ShowDialog(vm).ConfigureAwait(false))
        {
            return;
        }

        // Because of ConfigureAwait(false), this assignment may run outside the original
        // synchronization context.
        SubtitleStreamNode = vm.SelectedSubtitleStream;
    }
}
