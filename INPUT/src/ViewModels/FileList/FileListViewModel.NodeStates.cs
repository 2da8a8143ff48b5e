/*
 * Keeps node states and the selection in the file list in step with messages from the rest of the
 * app. When a file input's path changes, subclip and marker nodes that point at the old path are
 * moved to the new one and reactivated. When the interrogation state changes, every descendant
 * node gets a sync state relative to the interrogated node, and that node is selected. The expand
 * toggle and the AllFileGroupsCollapsed flag both read the expansion of the top-level FileGroups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : ObservableRecipient, IFileList, IRecipient<ItemsReorderedMessage>, IRecipient<SendOutputToInputFileGroupMessage>, IRecipient<RequestInterrogateMessage>,
    IRecipient<AddFileMessage>, IRecipient<AddNodeMessage>, IRecipient<NodeExpandedMessage>, IRecipient<ProjectLoadedMessage>, IRecipient<InterrogateStateChangedMessage>,
    IRecipient<NodeSettingsUpdated>, IRecipient<RemoveSelectedItemsMessage>, IRecipient<FileListPathsDropped>, IRecipient<ExportSelectedItemsMessage>,
    IRecipient<ExportImageSequenceMessage>, IRecipient<UpdateWithLoadedFramesMessage>, IRecipient<RemoveNodeMessage>, IRecipient<RequestInterrogateParentMessage>,
    IRecipient<UnselectNodesMessage>, IRecipient<SelectNodesMessage>, IRecipient<AddRemoteFileNodesToFileListMessage>, IRecipient<ReplaceRemoteFileNodesMessage>,
    IRecipient<UploadSelectedItemsMessage>, IRecipient<SearchFilterChangedMessage> {

    private void ResetNodeStates(NodeSettingsUpdated message) {
        if (message.Node is not FileInputNode) {
            return;
        }
        // Only a "FilePath" change counts; with none, changed is null, newFilePath is null and the
        // method returns below.
        var changed = message.ChangedProperties.FirstOrDefault(prop => prop.PropertyName == "FilePath");
        var oldFilePath = changed?.OldValue as string;
        var newFilePath = changed?.UpdatedValue as string;
        // An old path of null still matches nodes whose path is null.
        if (string.IsNullOrEmpty(newFilePath)) {
            return;
        }
        foreach (IInputNode node in this.GetAllDescendants()) {
            switch (node) {
                case SubclipInputNode subclip when subclip.FilePath == oldFilePath:
                    subclip.FilePath = newFilePath;
                    // Deactivated nodes are reset to None because UpdateNodeState skips
                    // Deactivated nodes, so they would never sync again.
                    if (subclip.State == InputNodeState.Deactivated) {
                        subclip.State = InputNodeState.None;
                    }
                    break;
                case MarkerInputNode marker when marker.SourceFile.OriginalFilePath == oldFilePath:
                    marker.SourceFile.OriginalFilePath = newFilePath;
                    if (marker.State == InputNodeState.Deactivated) {
                        marker.State = InputNodeState.None;
                    }
                    break;
            }
        }
    }

    void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message) {
        // An interrogation request replaces the whole selection with just that node.
        SetSelectedNodes([message.Node]);
    }

    void IRecipient<UnselectNodesMessage>.Receive(UnselectNodesMessage message) {
        var nodes = new List<IInputNode>();
        // Except also collapses duplicates, and the selection is replaced with a new array rather
        // than changed in place.
        nodes.AddRange(SelectedNodes.Except(message.Nodes));
        SelectedNodes = [.. nodes];
    }

    void IRecipient<SelectNodesMessage>.Receive(SelectNodesMessage message) {
        var nodes = new List<IInputNode>();
        // Union keeps the current order and appends only the nodes that are not already selected.
        nodes.AddRange(SelectedNodes.Union(message.Nodes));
        SelectedNodes = [.. nodes];
    }

    void IRecipient<RemoveSelectedItemsMessage>.Receive(RemoveSelectedItemsMessage message) {
        // The task is discarded, so any exception it throws is not observed here.
        _ = RemoveSelectedItemsAsync();
    }

    private static bool CanRemoveNode(IInputNode node) {
        return node is not StreamInputNode;
    }

    void IRecipient<UploadSelectedItemsMessage>.Receive(UploadSelectedItemsMessage message) {
        _ = UploadSelectedItemsAsync();
    }

    [RelayCommand(CanExecute = nameof(CanToggleExpanded))]
    private void ToggleExpanded() {
        // If every top-level group is collapsed, all groups are expanded; otherwise all are
        // collapsed.
        var allCollapsed = AreAllFileGroupsVisiblyCollapsed();
        var fileGroups = this.GetAllInputNodes().OfType<FileGroupInputNode>();
        if (allCollapsed)
        {
            // When expanding, the groups are walked in reverse order.
            fileGroups = fileGroups.Reverse();
        }
        foreach (var fileGroup in fileGroups) {
            fileGroup.IsItemExpanded = allCollapsed;
        }
    }

    private bool AreAllFileGroupsVisiblyCollapsed() {
        return FileGroups.All(x => !x.IsItemExpanded);
    }

    private bool CanToggleExpanded() {
        return FileGroups.Count != 0;
    }

    void IRecipient<InterrogateStateChangedMessage>.Receive(InterrogateStateChangedMessage message) {
        var activeVideo = GetActiveVideoStream(message.Interrogating, message.ActiveVideoStream);
        var activeAudio = GetActiveVideoStream(message.Interrogating, message.ActiveAudioStream);
        var state = new InterrogateState(message.Interrogating, activeVideo, activeAudio);
        // Only BaseInputNode descendants get a state; other node types keep theirs.
        foreach (var node in this.GetAllDescendants().OfType<BaseInputNode>()) {
            UpdateNodeState(node, state);
        }
        // A null interrogated node leaves the selection as it was.
        if (message.Interrogating is not null) {
            SetSelectedNodes([message.Interrogating]);
        }
    }

    private void UpdateNodeState(BaseInputNode node, InterrogateState state) {
        // Checks run in priority order, and the first match wins: a Deactivated node, or no
        // interrogated node, leaves the state alone; the node itself is Synced; the active audio
        // stream beside an interrogated video stream is SyncedSibling; otherwise the state resets
        // to None before the ancestor checks.
        if (node.State == InputNodeState.Deactivated) {
            return;
        }
        var current = state.Interrogated;
        if (current is null) {
            return;
        }
        if (node == current) {
            node.State = InputNodeState.Synced;
            return;
        }
        if (node == state.ActiveAudioStream && current is StreamInputNode { Stream: { } foundStream } && foundStream.IsVideo) {
            node.State = InputNodeState.SyncedSibling;
            return;
        }
        node.State = InputNodeState.None;
        // For a visual ancestor, a subclip or a single-track file that directly contains the
        // current node counts as its source and becomes Synced, unless the current node is a
        // marker.
        if (node.IsVisualAncestorOf(current)) {
            var isSource = node switch {
                SubclipInputNode => true,
                FileInputNode { Metadata: { } metadata } file => !metadata.IsMultiTrackFile() && file.Children.Contains(current),
                _ => false
            };
            if (isSource && current is not MarkerInputNode) {
                node.State = InputNodeState.Synced;
                return;
            }
            // Other visual ancestors are expanded so the current node can be seen; file groups
            // stay None, and everything else becomes SyncedParent.
            node.IsItemExpanded = true;
            if (node is FileGroupInputNode) {
                return;
            }
            node.State = InputNodeState.SyncedParent;
            return;
        }
        // A logical but not visual ancestor is marked SyncedParent without being expanded.
        if (node.IsLogicalAncestorOf(current)) {
            node.State = InputNodeState.SyncedParent;
        }
    }

    private void FileListViewModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
        // Runs on each change to the collection, so the flag and the command's availability follow
        // groups being added or removed.
        AllFileGroupsCollapsed = AreAllFileGroupsVisiblyCollapsed();
        ToggleExpandedCommand.DispatchCanExecuteChanged(_Dispatcher);
    }
}
