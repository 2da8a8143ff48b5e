/*
 * Removes input nodes from the file list tree, builds a filtered view from search filter messages,
 * and turns interrogation requests for subclips or markers into requests for their owning file
 * node. RemoveInputNodeRecursive walks a node list and descends into file groups, collecting
 * everything it removes into one set that every recursive call shares. A search filter fills
 * FilterFileGroups with a single folder of matches and clears the selection, and a null filter
 * empties that view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;

namespace INPUT.ViewModels.FileList;
public partial class FileListViewModel : ObservableRecipient, IFileList,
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
    /// <summary>
    /// Matches by Id for groups and plain nodes. A matching group has its children removed one by
    /// one before the group itself goes. For file nodes, the target is also looked for among each
    /// stream's generated children.
    /// </summary>
    private HashSet<IInputNode> RemoveInputNodeRecursive<TNode>(IInputNode toRemove, IList<TNode> nodes, HashSet<IInputNode>? removedNodes = null) where TNode : IInputNode
    {
        if (removedNodes == null)
        {
            removedNodes = [];
        }

        // Iterates a snapshot because matching elements are removed from nodes inside the loop.
        foreach (var element in nodes.ToList())
        {
            if (element is FileGroupInputNode parent)
            {
                if (parent.Id == toRemove.Id)
                {
                    // Copied to an array because each recursive call removes from parent.Children.
                    var children = parent.Children.ToArray();
                    for (int i = 0; i < children.Length; i++)
                    {
                        var child = children[i];
                        // Each child is passed as its own removal target, so nested groups are
                        // emptied depth-first and every descendant is added to removedNodes.
                        RemoveInputNodeRecursive(child, parent.Children, removedNodes);
                    }

                    nodes.Remove(element);
                    removedNodes.Add(element);
                    continue;
                }

                // A group that doesn't match is still searched, because the target may be nested
                // anywhere beneath it.
                RemoveInputNodeRecursive(toRemove, parent.Children, removedNodes);
                continue;
            }

            // Elements that are neither groups nor BaseInputNode are skipped.
            if (element is not BaseInputNode baseNode)
            {
                continue;
            }

            if (element.Id == toRemove.Id)
            {
                nodes.Remove(element);
                removedNodes.Add(element);
                continue;
            }

            if (baseNode is FileInputNode file)
            {
                // SingleOrDefault throws if more than one stream lists the node, and Contains uses
                // equality rather than the Id comparison used above.
                var parentStream = file.Streams.SingleOrDefault(x => x.GeneratedChildren.Contains(toRemove));
                if (parentStream != null)
                {
                    parentStream.GeneratedChildren.Remove((BaseInputNode)toRemove);
                    removedNodes.Add(toRemove);
                }
            }
        }

        // When a set is passed in, that same set is filled and returned, so callers higher in the
        // recursion see every removal.
        return removedNodes;
    }

    void IRecipient<RemoveNodeMessage>.Receive(RemoveNodeMessage message)
    {
        if (message.Node is IInputNode node)
        {
            RemoveInputNode(node);
        }
    }

    [RelayCommand]
    private void ClearFilter()
    {
        SearchFilterViewModel.Clear();
    }

    void IRecipient<SearchFilterChangedMessage>.Receive(SearchFilterChangedMessage message)
    {
        if (message.SearchFilter is not {} filter)
        {
            FilterFileGroups.Clear();
            IsFiltered = false;
            return;
        }

        var newFolder = new FileGroupInputNode(_StringLocalizer.GetString(LocalizationKey.FileList_FilteredItemsFolder), null);
        // Stream nodes are never shown. Matches from any depth become flat children of the one
        // folder.
        var searchableNodes = this.GetAllDescendants().Where(x => x is not StreamInputNode && filter.IsMatch(x));
        newFolder.Children.AddRange(searchableNodes.OfType<BaseInputNode>());
        SetSelectedNodes([]);
        FilterFileGroups.ReplaceAll([newFolder]);
        IsFiltered = true;
    }

    void IRecipient<RequestInterrogateParentMessage>.Receive(RequestInterrogateParentMessage message)
    {
        var inputNode = message.InputNode;
        FileInputNode? fileNode;
        // Only subclips and markers are mapped to a file node. Any other node sends no message.
        if (inputNode is ISubclipNode subclip)
        {
            fileNode = this.GetFileInputNodeFromSubclip(subclip);
        }
        else if (inputNode is MarkerInputNode marker)
        {
            fileNode = this.GetFileInputNodeFromMarkerInputNode(marker);
        }
        else
        {
            fileNode = null;
        }

        if (fileNode != null)
        {
            Messenger.Send(new RequestInterrogateMessage(fileNode));
        }
    }

    /// <summary>
    /// Calling with no arguments sets SelectedNodes to an empty array, as the filter handler does.
    /// </summary>
    public void SetSelectedNodes(params IInputNode[] nodes)
    {
        this.SelectedNodes = nodes;
    }
}
