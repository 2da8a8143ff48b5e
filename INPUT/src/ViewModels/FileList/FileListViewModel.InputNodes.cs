using CommunityToolkit.Mvvm;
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
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Lib.FileList;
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
    private partial record InterrogateState(BaseInputNode? Interrogated, StreamInputNode? ActiveVideoStream, StreamInputNode? ActiveAudioStream);

    /// <summary>
    /// Re-queries the commands that depend on the list. Only a change to the list itself, not a
    /// new selection, marks the project as changed.
    /// </summary>
    private void OnListStateChange(bool listChanged)
    {
        ToggleExpandedCommand.DispatchCanExecuteChanged(_Dispatcher);
        if (listChanged)
        {
            Messenger.Send(new ProjectItemChangedMessage());
        }
    }

    /// <summary>
    /// Queues the files' data in the file loader; the task ends when they are loaded.
    /// </summary>
    private Task SendNewFilesToFileLoader(IEnumerable<BaseFileInputNode>? files)
    {
        List<INodeData> data = [.. (files ?? []).Select(x => x.GetData())];
        return data.Count is 0 ? Task.CompletedTask : _FileLoader.LoadNodeData(data);
    }

    /// <summary>
    /// Listens for interrogation requests sent on the channel of one content type.
    /// </summary>
    private void RegisterContentTypeFilter(ContentType contentType)
    {
        Messenger.Register<RequestInterrogateMessage, ContentTypeToken>(this, (ContentTypeToken)contentType);
    }

    /// <summary>
    /// The stream of the interrogated node's file that shows the given stream; null when there is none.
    /// </summary>
    private static StreamInputNode? GetActiveVideoStream(BaseInputNode? interrogating, INPUT.Lib.Models.Stream? stream)
    {
        var fileNode = interrogating switch
        {
            FileInputNode file => file,
            StreamInputNode streamNode => streamNode.FileNode,
            _ => null
        };

        return stream is null ? null : fileNode?.Streams.FirstOrDefault(x => x.Stream.Index == stream.Index);
    }

    /// <summary>
    /// Puts a remote group in place of the local group it matches: the local group keeps its place
    /// and takes the remote children. With no local group the remote one is returned to be added.
    /// </summary>
    private static FileGroupInputNode ReplaceExistingGroup(FileGroupInputNode remoteGroup, FileGroupInputNode? existingGroup)
    {
        if (existingGroup is null)
        {
            return remoteGroup;
        }

        existingGroup.Children.ReplaceAll([.. remoteGroup.Children]);
        return existingGroup;
    }

    /// <summary>
    /// A removed node leaves the selection.
    /// </summary>
    private void OnNodeRemoved(IInputNode node, IList<FileGroupInputNode> groups)
    {
        if (_SelectedNodes.Contains(node))
        {
            SelectedNodes = [.. _SelectedNodes.Where(x => !ReferenceEquals(x, node))];
        }
    }

    /// <summary>
    /// Adds a node to a group (a new untitled group when none is given) at the index, or at the end
    /// when the index is out of range, and optionally starts loading it.
    /// </summary>
    private async Task AddInputNode(BaseFileInputNode inputNode, FileGroupInputNode? group, int index = -1, bool needStartLoading = true)
    {
        group ??= this.CreateNewFileGroup();
        if (!FileGroups.Contains(group))
        {
            FileGroups.Add(group);
        }

        if (index >= 0 && index <= group.Children.Count)
        {
            group.Children.Insert(index, inputNode);
        }
        else
        {
            group.Children.Add(inputNode);
        }

        if (needStartLoading)
        {
            await SendNewFilesToFileLoader([inputNode]).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// The distinct file types (extensions without the dot, lower case) of the files.
    /// </summary>
    private static IEnumerable<string> GetFileTypes(IEnumerable<BaseFileInputNode> inputNodes) =>
        GetFileExtensions(inputNodes).Select(x => x.TrimStart('.').ToLowerInvariant()).Where(x => x.Length > 0);

    /// <summary>
    /// Loads the files' data; the task ends when they are loaded.
    /// </summary>
    private Task LoadFilesAsync(IReadOnlyList<BaseFileInputNode> files) => SendNewFilesToFileLoader(files);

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

    /// <summary>
    /// A loaded project's groups take the place of the list, unless the message asks to keep it.
    /// </summary>
    void IRecipient<ProjectLoadedMessage>.Receive(ProjectLoadedMessage message)
    {
        if (message.ClearFileList)
        {
            SelectedNodes = [];
            FilterFileGroups.Clear();
            IsFiltered = false;
            FileGroups.Clear();
        }

        AddGroups(message.Project.FileGroups);
    }

    /// <summary>
    /// Paths dropped on the list are added to the group they were dropped on, at the drop position.
    /// </summary>
    void IRecipient<FileListPathsDropped>.Receive(FileListPathsDropped message)
    {
        _ = AddFilePaths(message.Group, message.Index, message.Paths);
    }

    /// <summary>
    /// Adds output files to the named group, with the time and notes the output was made with.
    /// </summary>
    private Task AddInputFiles(IEnumerable<FileInfo> files, string groupName, DateTime? timestamp, string? notes)
    {
        List<BaseFileInputNode> nodes = [.. files.Select(file => new FileInputNode(file.FullName, _StringLocalizer, Messenger) { Description = notes })];
        if (timestamp is not null)
        {
            foreach (var node in nodes.OfType<IHaveDateMetadata>())
            {
                node.OriginalDateTime = timestamp;
            }
        }

        return AddFilesToFileGroup(nodes, groupName);
    }

    /// <summary>
    /// The file the message names, or null when it does not exist.
    /// </summary>
    private static FileInfo? GetFileForProcessing(ReplaceRemoteFileNodesMessage message) =>
        new FileInfo(message.FilePath) is { Exists: true } file ? file : null;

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
