/*
 * Removes the selected nodes from the file list, records imported file types and loads those files
 * in the background, and uploads the current selection. Removal first collects the selected nodes
 * that pass CanRemoveNode. While a filter is active, those nodes are only taken out of the
 * filtered groups' children. Otherwise an optional confirmation dialog runs before RemoveInputNode
 * is called for each node, and OnListStateChange(true) runs afterwards. Import tracks one
 * telemetry event per distinct file type, then runs LoadFilesAsync through the task runner.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// Represents the view model for the file list view.
/// </summary>
public partial class FileListViewModel
    : ObservableRecipient
    , IFileList
    , IRecipient<ItemsReorderedMessage>
    , IRecipient<SendOutputToInputFileGroupMessage>
    , IRecipient<RequestInterrogateMessage>
    , IRecipient<AddFileMessage>
    , IRecipient<AddNodeMessage>
    , IRecipient<NodeExpandedMessage>
    , IRecipient<ProjectLoadedMessage>
    , IRecipient<InterrogateStateChangedMessage>
    , IRecipient<NodeSettingsUpdated>
    , IRecipient<RemoveSelectedItemsMessage>
    , IRecipient<FileListPathsDropped>
    , IRecipient<ExportSelectedItemsMessage>
    , IRecipient<ExportImageSequenceMessage>
    , IRecipient<UpdateWithLoadedFramesMessage>
    , IRecipient<RemoveNodeMessage>
    , IRecipient<RequestInterrogateParentMessage>
    , IRecipient<UnselectNodesMessage>
    , IRecipient<SelectNodesMessage>
    , IRecipient<AddRemoteFileNodesToFileListMessage>
    , IRecipient<ReplaceRemoteFileNodesMessage>
    , IRecipient<UploadSelectedItemsMessage>
    , IRecipient<SearchFilterChangedMessage>
{
    /// <summary>
    /// Gets the list of flattened input nodes.
    /// </summary>
    public IEnumerable<IInputNode> FlattenedNodes => ActiveFileGroups.SelectMany(n => n.GetAllInputNodes());

    /// <summary>
    /// Removes the selected nodes from the file list, asking for confirmation when the warning is enabled.
    /// </summary>
    [RelayCommand]
    async Task RemoveSelectedItemsAsync()
    {
        // Distinct stops a node that appears twice in the selection from being removed twice, and
        // OfType keeps only the BaseInputNode instances that the filtered removal needs.
        IReadOnlyList<BaseInputNode> nodesToDelete = [.. SelectedNodes.Where(CanRemoveNode).Distinct().OfType<BaseInputNode>()];

        if (!nodesToDelete.Any())
            return;

        if (IsFiltered)
        {
            // In filtered mode nodes leave only the filtered groups' children, with no dialog, no
            // RemoveInputNode call and no list state change.
            FilterFileGroups.ForEach(group => nodesToDelete.ForEach(node => group.Children.Remove(node)));
            return;
        }

        // Items is rebuilt without the OfType filter, so it can hold removable nodes that aren't
        // BaseInputNode.
        DeleteViewModel deleteViewModel = new(Messenger, _Dispatcher, _FileListViewFactory())
        {
            Items = [.. SelectedNodes.Where(CanRemoveNode).Distinct()]
        };

        // The || short-circuits, so when the warning is off the dialog never opens and removal
        // proceeds as if confirmed.
        bool confirmed = !_ShowFileListWarning || await _DialogService.ShowDialog(deleteViewModel).ConfigureAwait(false);

        if (!confirmed)
            return;

        try
        {
            deleteViewModel.Items.ForEach(RemoveInputNode);
        }
        finally
        {
            if (deleteViewModel.DoNotShowAgain)
                _ShowFileListWarning = false;

            OnListStateChange(true);
        }
    }

    /// <summary>
    /// Records the distinct types of the given files and loads them in the background.
    /// </summary>
    /// <param name="files">The files to load.</param>
    async Task ImportFilesAsync(IReadOnlyList<BaseFileInputNode> files)
    {
        var telemetry = Locator.GetRequiredService<ITelemetry>();

        foreach (var fileType in GetFileTypes(files).Distinct())
        {
            var properties = new Dictionary<string, string> { [""] = fileType };
            telemetry.TrackEvent("", properties, null);
        }

        // RunAsync<Task> yields a Task<Task>. The outer await gets the loading task back from the
        // runner, and the inner await waits until loading completes.
        await (await _TaskRunner.RunAsync<Task>(() => LoadFilesAsync(files)).ConfigureAwait(false)).ConfigureAwait(false);
    }

    /// <summary>
    /// Uploads the current selection.
    /// </summary>
    async Task UploadSelectedItemsAsync()
    {
        // Unlike the other awaits here, this one has no ConfigureAwait(false), so it resumes on
        // the captured context.
        await _ProjectUploadService.UploadSelection();
    }
}
