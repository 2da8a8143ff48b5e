/*
 * Commands and helpers for the Interrogate tab's reference list, playlist navigation, subclip and
 * marker creation and frame capture, mostly handing work to other members of the class. The shared
 * state is _References, guarded by _ReferencesLock. Deletion removes nodes under that lock, and
 * SubscribeToCollectionChanges registers the same lock with WPF so bound views can read the list
 * safely. FindRelatedFiles collects subclips and markers whose source id matches the given node or
 * the stream the player is on.
 */
using System.Collections;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;
using INPUT.Lib.NodeData;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using System.Linq;
using System.IO;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// The Interrogate tab.
/// </summary>
public partial class InterrogateTabViewModel
{
    [RelayCommand]
    private async Task SelectReferences(IList items, CancellationToken token)
    {
        await OnItemsSelected(items, token).ConfigureAwait(false);
    }

    [RelayCommand]
    private async Task FocusReference(BaseInputNode? reference, CancellationToken token)
    {
        await Focus(reference, token).ConfigureAwait(false);
    }

    [RelayCommand(CanExecute = nameof(IsFullApp))]
    private async Task DeleteReferences(BaseInputNode? reference)
    {
        // The single reference is wrapped in a collection expression, and the null-forgiving
        // operator passes a null parameter through unchanged.
        IReadOnlyList<BaseInputNode> forget = await FileList.Forget([reference!], FileList).ConfigureAwait(false);

        // This is the same lock registered for collection synchronization, so removals do not
        // interleave with binding reads. Remove's result is discarded, so a forgotten node absent
        // from the list is simply skipped.
        lock (_ReferencesLock)
        {
            foreach (var forgotten in forget)
            {
                _ = _References.Remove(forgotten);
            }
        }
    }

    private void SubscribeToCollectionChanges()
    {
        // Bind to the _References so that anyone can write to it and they'll sync their
        // changes
        BindingOperations.EnableCollectionSynchronization(_References, _ReferencesLock);
    }

    private IEnumerable<BaseInputNode> FindRelatedFiles(BaseInputNode source)
    {
        // An empty result is returned unless the source is a file or stream node, a file is
        // current, and the player exists and reports a stream index.
        if (source is not (FileInputNode or StreamInputNode) ||
            CurrentFile is null ||
            VideoPlayerViewModel?.GetCurrentStreamIndex() is not { } currentStreamIndex)
            return [];

        // A file with three streams at index 1 yields the file id and Streams[1].Id. At index 5
        // the guard fails, and only the file id is used.
        IEnumerable<Guid> items = source switch
        {
            SubclipInputNode scin => [scin.SourceId, source.Id],
            SubclipStreamInputNode { FileNode: SubclipInputNode parent } => [parent.SourceId, source.Id],
            SubclipStreamInputNode => [source.Id],
            FileInputNode fileNode when currentStreamIndex >= 0 && currentStreamIndex < fileNode.Streams.Count =>
                [fileNode.Id, fileNode.Streams[currentStreamIndex].Id],
            _ => [source.Id]
        };

        HashSet<Guid> guids = new HashSet<Guid>();
        foreach (Guid i in items)
            guids.Add(i);

        // && binds tighter than ||, so only subclip or marker descendants pass the filter.
        return FileList.GetAllDescendants()
            .Where(input => input is SubclipInputNode subclip && guids.Contains(subclip.SourceId) ||
                   input is MarkerInputNode marker && guids.Contains(marker.SourceId))
            .OfType<BaseInputNode>();
    }

    private void UnsubscribeFromMetadataUpdates(Metadata metadata)
    {
        metadata.Updated -= OnMetadataUpdated;
    }

    [RelayCommand]
    private Task NextProjectInPlaylist()
    {
        // When NextItem is null, nothing is interrogated and the command still completes.
        var item = _Playlists.NextItem;
        item?.Interrogate();
        return Task.CompletedTask;
    }

    [RelayCommand]
    private Task PreviousProjectInPlaylist()
    {
        var item = _Playlists.PreviousItem;
        item?.Interrogate();
        return Task.CompletedTask;
    }

    [RelayCommand]
    private Task NewSubclip() => HandleNewSubclip(true);

    [RelayCommand]
    private Task AddMarker() => HandleAddMarker(true);

    /// <summary>
    /// Capture saves the frame the player shows into the capture directory.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanCapture))]
    private Task Capture() => CapturePresenterModeVideo();

    /// <summary>
    /// The directory is asked for only while CaptureDirectory is null, and the answer is cached on
    /// the property.
    /// </summary>
    private DirectoryInfo GetCaptureDirectory() =>
        CaptureDirectory ?? (CaptureDirectory = DialogService.GetDirectoryFromUser(null));

    internal static void FocusNode(ISubclipNode? node, bool focused)
    {
        if (node is not null)
            node.IsFocused = focused;
    }
}
