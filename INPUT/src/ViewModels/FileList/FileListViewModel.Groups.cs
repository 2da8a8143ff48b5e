/*
 * Adds file groups, paths and remote groups to this file list, routes generated output files back
 * in as a named group, and removes input nodes. Groups go into FileGroups. Newly added groups have
 * their input nodes queued with the file loader. Several handlers finish by calling
 * OnListStateChange(true) once their changes are made.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Messages;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Mapping;
using Microsoft.FeatureManagement;
using System.Windows;
using INPUT.ViewModels.Nodes;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Ffmpeg;

namespace INPUT.ViewModels.FileList;

public partial class FileListViewModel : ObservableRecipient, IFileList,
    IRecipient<Messages.ItemsReorderedMessage>,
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
    /// Adds every group first, then gathers the input nodes of all the new groups that are
    /// BaseFileInputNode and sends them to the file loader in a single call.
    /// </summary>
    public void AddGroups(IReadOnlyList<FileGroupInputNode> groups)
    {
        foreach(var group in groups)
        {
            // A null or empty name is replaced by the next generated group name before the group
            // is added.
            if (string.IsNullOrEmpty(group.Name)) group.Name = this.NextGroupName(_StringLocalizer);
            FileGroups.Add(group);
        }

        var allInputNodes = new List<BaseFileInputNode>();
        allInputNodes.AddRange(groups.SelectMany(x => x.GetAllInputNodes()).OfType<BaseFileInputNode>());

        SendNewFilesToFileLoader(new NotFoldersEnumerator<BaseFileInputNode>(allInputNodes));
    }
    
    /// <summary>
    /// Creates each path's node through NodeFactory and adds it to the group without starting
    /// loading. A failure on one path is reported as an ExceptionMessage, and the remaining paths
    /// are still processed.
    /// </summary>
    private async Task AddFilePaths(FileGroupInputNode group, int index, ReadOnlyMemory<string> paths)
    {
        // Paths given without a group go into one new group together.
        group ??= this.CreateNewFileGroup();
        foreach (var path in NotFoldersEnumerable.From(paths))
        {
            try
            {
                var inputNode = NodeFactory.CreateNodeFromPath(path);
                if (inputNode == null)
                {
                    // Paths the factory returns no node for are skipped silently.
                    continue;
                }
                // A non-negative index is post-incremented, so consecutive paths land at
                // consecutive positions; for example, index 3 with three paths gives 3, 4 and 5. A
                // negative index is passed unchanged for every path.
                await AddInputNode(inputNode, group, index: index >= 0 ? index++ : index, needStartLoading: false);
            }
            catch (Exception ex)
            {
                Messenger.Send(new ExceptionMessage(ex));
            }
        }
    }

    /// <summary>
    /// Each remote group is matched to an existing group by equal SourceFileDetails. If
    /// ReplaceExistingGroup returns a group other than the match, including when there was no
    /// match, that group is appended. The list state change fires once, after all groups are
    /// handled.
    /// </summary>
    void IRecipient<AddRemoteFileNodesToFileListMessage>.Receive(AddRemoteFileNodesToFileListMessage toFileListMessage)
    {
        foreach (var remoteGroup in toFileListMessage.FileGroups)
        {
            var oldGroup = FileGroups.FirstOrDefault(g =>
                g.SourceFileDetails == remoteGroup.SourceFileDetails);

            var newGroup = ReplaceExistingGroup(remoteGroup, oldGroup);

            if (newGroup != oldGroup)
            {
                FileGroups.Add(newGroup);
            }
        }

        OnListStateChange(true);
    }

    private static bool CanAddGroup()
    {
        return true;
    }

    private void AddGeneratedChildToStream(IHaveSourceNode dependent)
    {
        // The list of nodes is materialized before filtering, and the first StreamInputNode with
        // the same source file path is taken.
        var stream = FileListMixins.GetAllInputNodes(this)
            .ToList()
            .OfType<StreamInputNode>()
            .FirstOrDefault(node => node.SourceFilePath.Equals(dependent.SourceFilePath));

        // With no matching stream, the dependent is dropped; it is also dropped when it is not a
        // BaseInputNode.
        if (stream == null)
        {
            return;
        }

        if (dependent is BaseInputNode inputNode)
        {
            stream.GeneratedChildren.Add(inputNode);
        }
    }

    void IRecipient<Messages.ItemsReorderedMessage>.Receive(Messages.ItemsReorderedMessage obj)
    {
        OnListStateChange(true);
    }

    void IRecipient<SendOutputToInputFileGroupMessage>.Receive(SendOutputToInputFileGroupMessage message)
    {
        // Any OutputGroup other than the two handled values throws, so nothing is added.
        var groupName = message.OutputGroup switch
        {
            OutputGroup.GeneratedByInvestigate => _StringLocalizer.GetString(LocalizationKey.FileList_GeneratedGroupName_Text),
            OutputGroup.Reports => _StringLocalizer.GetString(LocalizationKey.FileList_Reports_Text),
            _ => throw new ArgumentOutOfRangeException(nameof(message))
        };

        // All files matching the output path's pattern are added together under the localized
        // group name, with the message's timestamp and notes.
        var allOutputFiles = FfmpegImageFilePatternExtractor.GetFilesMatchingPattern(message.OutputPath);
        this.AddInputFiles(allOutputFiles, groupName, message.Timestamp, message.Notes);
    }

    private void RemoveInputNode(IInputNode toRemove)
    {
        // Every node yielded by the recursive removal from FileGroups is passed to OnNodeRemoved.
        foreach (var node in this.RemoveInputNodeRecursive(toRemove, FileGroups, null))
        {
            OnNodeRemoved(node, FileGroups);
        }
    }
}
