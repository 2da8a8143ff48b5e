using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.CalreroParser;
using INPUT.Messages;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using System.IO;
using FileInfo = System.IO.FileInfo;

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
    private partial record InterrogateState;

    // Builds the file nodes that replace remote placeholders for the file named by the message; a
    // missing file yields an empty list rather than an error.
    private static async Task<List<FileInputNode>> GetNodesAsync(
        ReplaceRemoteFileNodesMessage message,
        IFileAggregator aggregator,
        IAggregatorResultConverter converter)
    {
        var file = GetFileForProcessing(message);
        if (file is null)
        {
            return [];
        }

        // Aggregation runs on one path and cannot be cancelled; ConfigureAwait(false) means the
        // result may continue off the UI thread.
        var result = await aggregator.AggregateFiles([file.FullName], CancellationToken.None).ConfigureAwait(false);
        // Nodes come back as groups and are flattened through all descendants, so only file nodes
        // at any depth are kept and group nodes are dropped.
        return (await converter.ToGroups(result).ToListAsync().ConfigureAwait(false)).GetAllDescendants().OfType<FileInputNode>().ToList();
    }

    // Lazily wraps one node as a sequence, so callers that take many nodes can be given a single
    // one without building a collection.
    private static IEnumerable<IInputNode> SingleNode(IInputNode node)
    {
        yield return node;
    }

    private static IEnumerable<string> GetFileExtensions(IEnumerable<BaseFileInputNode> inputNodes)
    {
        // Entries without a path are skipped, since FileInfo throws on an empty path.
        foreach (var inputNode in inputNodes.Where(node => !string.IsNullOrEmpty(node.FilePath)))
        {
            var fileInfo = new FileInfo(inputNode.FilePath);
            // Extension includes the leading dot and is empty when the path has none; duplicates
            // are not removed.
            yield return fileInfo.Extension;
        }
    }
}
