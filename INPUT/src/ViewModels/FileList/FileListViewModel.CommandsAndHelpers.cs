/*
 * Holds the file list's commands and the static helpers they and the message handlers rely on. The
 * remove, upload, add-files and add-group commands build a message from this view model and await
 * the matching Process handler directly instead of going through the messenger. Add-group and
 * toggle-expand are guarded by CanExecute checks on read-only state and item count. The helpers
 * walk the input-node tree: they collect file nodes, find a matching stream under the same file,
 * and merge a remote group tree into an existing one. Others unpack a downloaded zip into a
 * same-named directory and turn a downloaded path plus its probe into file nodes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.FileSystemGlobbing;
using Microsoft.Extensions.Options;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace INPUT.ViewModels.FileList;
public partial class FileListViewModel :
    ObservableRecipient,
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
    IRecipient<SearchFilterChangedMessage> {
    [RelayCommand]
    private async Task RemoveSelectedItems() {
        // With nothing selected, no message is built or processed.
        if (SelectedItems.Count == 0) return;

        // RemovedAll is true only when the select-all checkbox is explicitly checked; false or
        // null both leave it false.
        RemoveSelectedItemsMessage message = new(this)
        {
            RemovedAll = SelectAllChecked is true
        };
        await ProcessRemoveSelectedItemsMessage(message);
    }

    [RelayCommand]
    private async Task UploadSelectedItems() {
        if (SelectedItems.Count == 0) return;

        UploadSelectedItemsMessage message = new(this);
        await ProcessUploadSelectedItemsMessage(message);
    }

    [RelayCommand(CanExecute = nameof(CanToggleExpanded))]
    private void ToggleExpanded() {
        // Expands when any root node is not expanded, whether false or null; collapses only when
        // every one is expanded. An empty list would count as all expanded, but CanToggleExpanded
        // disables the command in that case.
        bool allAreExpanded = FileList.
            Items.
            All(node => node.IsExpanded is true);

        if (allAreExpanded is false) {
            ExpandAll();
        } else {
            CollapseAll();
        }
    }

    private bool CanToggleExpanded() =>
        FileList.Items.Count > 0;

    [RelayCommand]
    [ExcludeFromCodeCoverage]
    private async Task AddInputFiles() {
        await ProcessAddFileSystemEntriesMessage(new(this));
    }

    [RelayCommand(CanExecute = nameof(CanAddGroup))]
    private async Task AddGroup() {
        // The new group gets the shared untitled name.
        AddNodeMessage message = new(this)
        {
            Sender = this,
            NodeName = FileGroupInputNode.UNTITLED_GROUP_NAME
        };
        await ProcessAddNodeMessage(message);
    }

    /// <summary>
    /// Adding groups is disabled while the read-only state holds.
    /// </summary>
    private bool CanAddGroup() =>
        readStateProvider.State.IsReadOnly is false;

    [RelayCommand]
    private void ClearFilter() {
        SearchString = string.Empty;
    }

    private void InterrogateItem(ContentType ct) {
        // Registers this instance on the channel keyed by the given content type, so only
        // interrogate requests sent with that token reach it.
        Messenger.Register<RequestInterrogateMessage, ContentTypeToken>(this, ct);
    }

    private partial record InterrogateState(
        BaseInputNode Interrogated,
        StreamInputNode ActiveVideoStream,
        StreamInputNode ActiveAudioStream);

    private static IEnumerable<IInputNode> GetFiles(IInputNode node) {
        // For a group, the direct FileInputNode children are combined with the recursive file
        // walk, and Union keeps one copy of any node that both return.
        return node is FileGroupInputNode groupNode ?
            GetLocalFiles(groupNode).Union(groupNode.Files(isRecursive: true)) :
            GetLocalFiles(node);
    }

    private static IEnumerable<IInputNode> GetLocalFiles(IInputNode node) {
        return node is FileGroupInputNode groupNode ?
            groupNode.Children.OfType<FileInputNode>() :
            Yield.Return(node);
    }

    /// <summary>
    /// Returns null unless relativeTo is a stream node attached to a file and a stream is given.
    /// Example: with stream index 2 it returns the file's stream child whose data has StreamIndex
    /// 2, or null if none has it.
    /// </summary>
    private static StreamInputNode? GetNode(
        BaseInputNode relativeTo,
        Lib.Models.Stream? stream) {

        StreamInputNode? node = relativeTo as StreamInputNode;

        FileInputNode? fileNode = node?.FileNode;
        if (fileNode is null || stream is null) return null;

        return fileNode.
            Children.
            OfType<StreamInputNode>().
            FirstOrDefault(x => x.Data?.StreamIndex == stream.StreamIndex);
    }

    private static FileGroupInputNode GetPatchedGroup(
        FileGroupInputNode remoteGroup,
        FileGroupInputNode? existingGroup) {
        // With nothing to merge into, the remote group is used as it is.
        if (existingGroup is null) return remoteGroup;

        foreach (BaseInputNode child in remoteGroup.Children.ToList()) {
            if (child is FileGroupInputNode remoteChildGroup) {
                // Subgroups are matched by name, ignoring case. The recursive call returns the
                // merged existing subgroup, or the remote one when there was no match, and only
                // the latter is added.
                FileGroupInputNode? existingChildGroup =
                    existingGroup.Children.
                        OfType<FileGroupInputNode>().
                        FirstOrDefault(x =>
                            string.Equals(
                                x.Name,
                                remoteChildGroup.Name,
                                StringComparison.OrdinalIgnoreCase));

                FileGroupInputNode childGroup = GetPatchedGroup(remoteChildGroup, existingChildGroup);
                if (!ReferenceEquals(existingChildGroup, childGroup)) {
                    existingGroup.Children.Add(childGroup);
                }
            } else if (child is BaseFileInputNode file) {
                // Files are matched by full path, ignoring case. A match is swapped for the remote
                // node, keeping its slot; otherwise the remote file is appended.
                BaseInputNode? existingFile =
                    existingGroup.Children.
                        FirstOrDefault(x =>
                            string.Equals(
                                x.FileSystemInfo?.FullName,
                                file.FileSystemInfo?.FullName,
                                StringComparison.OrdinalIgnoreCase)
                            );

                if (existingFile is not null) {
                    existingGroup.Children.Replace(existingFile, file);
                } else {
                    existingGroup.Children.Add(file);
                }
            }
        }

        // The existing group is returned, which lets the recursive caller see by reference that
        // nothing needs adding.
        return existingGroup;
    }

    private static FileSystemInfo? ExtractZipFile(ReplaceRemoteFileNodesMessage message) {
        // A missing path gives null; a directory or a non-zip file is returned unchanged.
        if (PathHelper.TryGetInfo(message.FilePath, out FileSystemInfo? info) is false) return null;

        if (info is not FileInfo file) return info;

        IZipDetector detector = Locator.GetRequiredService<IZipDetector>();
        if (detector.IsZipFile(file) is false) return info;

        // The output directory takes the archive's own path, so the archive is first renamed with
        // a .pending suffix. Example: data.bin becomes data.bin.pending and is extracted into a
        // folder named data.bin, then deleted.
        DirectoryInfo directory = new(file.FullName);
        file = file.Rename(file.Name + ".pending");
        directory.Create();
        using (System.IO.Stream source = file.OpenRead())
        using (ZipArchive archive = new(source, ZipArchiveMode.Read)) {
            archive.ExtractToDirectory(directory.FullName, overwriteFiles: true);
        }
        file.Delete();
        // Refresh updates the cached state of the DirectoryInfo, which was created before the
        // directory existed.
        directory.Refresh();

        return directory;
    }

    private static async Task<List<FileInputNode>> GetInputNodes(
        ReplaceRemoteFileNodesMessage message,
        IFileAggregator aggregator,
        IAggregatorResultConverter converter) {
        // A path that cannot be resolved yields an empty list.
        if (PathHelper.TryGetInfo(message.FilePath, out var info) is false) return [];

        try {
            LogicalInputFileResult inputFile = await aggregator.Create(info.FullName);
            // Keeps the aggregated path, name and unmatched paths, but replaces the probes with
            // the single probe carried by the message and empties the other two collections.
            inputFile = new(
                inputFile.FullPath,
                inputFile.Name,
                [
                    new FileProbe(message.Probe)
                ],
                [],
                [],
                inputFile.UnmatchedPaths);
            ErrorsAndWarningsAndResultCollection result = converter.Convert(inputFile);

            //  aggregator.Create produces a collection of sorted InputNodes, so we interrupt here and
            //  restore that order before we continue
            result.Result.Children = [..result.Result.Children.OrderByDescending(x => x is FileGroupInputNode)];

            // Only nodes accepted by the allowed-extension filter are returned.
            return [.. FileExtensions.Allowed.GetFileNodes(result.Result.Children)];
        } catch (Exception ex) {
            // Any failure is logged and becomes an empty list, so callers never see the exception.
            ThreadLogger logger = Locator.GetRequiredService<ThreadLogger>()!;
            logger.Exception(ex);
            return [];
        }
    }

    private static IEnumerable<string> GetLoadedPaths(IEnumerable<BaseFileInputNode> inputNodes) {
        // The property pattern only binds the non-null sequence. Null or whitespace paths are
        // skipped lazily, as the result is enumerated.
        return inputNodes.Select(x => x.FileSystemInfo?.FullName) switch {
            { } result => RemoveEmpties(result)
        };

        static IEnumerable<string> RemoveEmpties(IEnumerable<string?> result)  {
            foreach (string? item in result) {
                if (string.IsNullOrWhiteSpace(item) is false) yield return item;
            }
        }
    }
}
