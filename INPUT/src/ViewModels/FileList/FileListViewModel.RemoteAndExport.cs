/*
 * Handles node expansion, swaps remote nodes for downloaded local ones, and runs the two export
 * paths. On expansion it refreshes the collapse flag, loads metadata and reports project changes.
 * On replacement it finds the remote node among file group children, builds local nodes from the
 * message, moves the remote node's metadata onto them and passes them to the file loader. Each
 * export handler takes the message's nodes or falls back to the current selection, then holds the
 * message deferral while its execution service runs.
 */
using INPUT.Messages;
using INPUT.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics;
namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : ObservableRecipient,
    IFileList,
    IRecipient<ItemsReorderedMessage>,
    IRecipient<SendOutputToInputFileGroupMessage>,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<AddFileMessage>,
    IRecipient<AddNodeMessage>,
    IRecipient<NodeExpandedMessage>,
    IRecipient<ProjectLoadedMessage>,
    IRecipient<InterrogateStateChangedMessage>,
    IRecipient<NodeSettingsUpdated>,
    IRecipient<RemoveSelectedItemsMessage>,
    IRecipient<FileListPathsDropped>,
    IRecipient<ExportSelectedItemsMessage>,
    IRecipient<ExportImageSequenceMessage>,
    IRecipient<UpdateWithLoadedFramesMessage>,
    IRecipient<RemoveNodeMessage>,
    IRecipient<RequestInterrogateParentMessage>,
    IRecipient<UnselectNodesMessage>,
    IRecipient<SelectNodesMessage>,
    IRecipient<AddRemoteFileNodesToFileListMessage>,
    IRecipient<ReplaceRemoteFileNodesMessage>,
    IRecipient<UploadSelectedItemsMessage>,
    IRecipient<SearchFilterChangedMessage>
{
    public async void Receive(Messages.NodeExpandedMessage message)
    {
        // Recomputed first, before the metadata await, so the flag follows the expand or collapse
        // right away.
        AllFileGroupsCollapsed = AreAllFileGroupsVisiblyCollapsed();
        if (message.Node is BaseFileInputNode node)
        {
            await _MetadataService.LoadMetadataOnNode(node).ConfigureAwait(false);
        }

        // Uses reference identity, so only the exact node instances held in this list mark the
        // project as changed, not equal-looking copies.
        if (FileListMixins.GetAllInputNodes(this).Contains(message.Node, ReferenceEqualityComparer.Instance))
        {
            Messenger.Send(new ProjectItemChangedMessage());
        }
    }

    public async void Receive(ReplaceRemoteFileNodesMessage message)
    {
        // Both this list and each Children list are copies, so ReplaceRange can change the live
        // Children without disturbing the loops.
        var remoteNodes = FileListMixins.GetAllInputNodes(this).OfType<FileGroupInputNode>().ToList();
        foreach (var remoteNode in remoteNodes)
        {
            foreach (var child in remoteNode.Children.ToList())
            {
                if (child == message.RemoteNode)
                {
                    var nodes = await GetNodesAsync(message, _FileAggregator, _AggregatorConverter);
                    if (nodes?.Count is > 0)
                    {
                        var localFileNodes = nodes;
                        // Metadata goes to the first node whose media type is not Data, or to the
                        // first node if all are Data; for example, with [Data, Video] the Video
                        // node is chosen.
                        var firstMediaNode = localFileNodes.FirstOrDefault(x => x.AggregateInfo.MediaType != AggregateMediaType.Data) ?? localFileNodes.First();
                        // Metadata is cloned, while the transcript and forms are assigned as they
                        // are.
                        firstMediaNode.NodeMetadata = message.RemoteNode.NodeMetadata.Clone();
                        firstMediaNode.Transcript = message.RemoteNode.Transcript;
                        firstMediaNode.EForms = message.RemoteNode.EForms;

                        remoteNode.Children.ReplaceRange(child, localFileNodes);
                    }

                    // Called whether or not any local nodes were produced.
                    await SendNewFilesToFileLoader(nodes);

                    // The dialog is shown for both the Complete and the Failed state.
                    if (message.RemoteNode.State is InputNodeState.Complete or InputNodeState.Failed)
                    {
                        var msg = _StringLocalizer.GetString(LocalizationKey.DownloadComplete_Title);
                        var text = _StringLocalizer.GetString(LocalizationKey.Interrogate_CurrentEvidence_DownloadComplete);
                        await _DialogService.ShowMessageAsync(msg, text);
                    }
                }
            }
        }
    }

    public async void Receive(ExportImageSequenceMessage message)
    {
        try
        {
            // The deferral is disposed when the try block ends, which is only after Execute has
            // finished.
            using var deferral = message.GetDeferral();
            // A null Nodes means export the current selection, copied into a new list.
            IReadOnlyList<IInputNode> nodes = message.Nodes ?? [.. GetSelectedNodes()];
            await _ImageSequenceExecutionService.Execute(nodes, CancellationToken.None)
                .ConfigureAwait(false);
        }
        catch (Exception) { }
    }

    public async void Receive(ExportSelectedItemsMessage message)
    {
        try
        {
            using var deferral = message.GetDeferral();
            IReadOnlyList<IInputNode> nodes = message.Nodes ?? [.. GetSelectedNodes()];
            await _StandardOutputExecutionService.Execute(nodes, CancellationToken.None)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Failures are only written to debug output and are not shown to the user.
            Debug.WriteLine(ex.Message);
        }
    }
}
