/*
 * Handles the interrogate tab view model's lifetime: acknowledging content warnings and resending
 * the last interrogate request, stopping playback at application shutdown, muting property
 * notifications while the player is cleared, keeping the related-references list, and moving
 * metadata handlers between nodes. Shutdown stops and later play actions share _PlaySemaphore, so
 * only one runs at a time. Disposal releases the semaphore, the frame-stepping object and the
 * optional marks delay once.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using System.Buffers;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Norderio.Investigate.Player;
using Norderio.Investigate.Player.Common;
using ControlzEx.Standard;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using IVideoPlayer = INPUT.ViewModels.Ffplay.IVideoPlayer;
using System.Diagnostics.Contracts;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<HotKeyClickedMessage>,
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<NodeSettingsUpdated>,
    IRecipient<ReloadMetadataMessage>,
    IRecipient<ApplicationShutDownMessage>,
    IRecipient<InputRemovedMessage>,
    IRecipient<ExportMetadataMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectSettingsChangedMessage>,
    IRecipient<SeekToPositionMessage>,
    IRecipient<InterrogateListContextChanged>,
    IRecipient<ProjectLoadedMessage>,
    IWaveformPlayer,
    IDisposable
{
    /// <summary>
    /// Marked pure, it only forwards to ItemsToCheck.
    /// </summary>
    [Pure]
    private static IEnumerable<Metadata> Metadata(BaseInputNode? node) =>
        ItemsToCheck(node);

    [RelayCommand]
    private void ShowContent()
    {
        // A file input node records the acknowledgment on itself.
        if (_LastInterrogateMessage.Node is BaseFileInputNode fileInputNode)
        {
            fileInputNode.ContentWarningAcknowledged = true;
        }

        // A stream input records the acknowledgment on its underlying file node instead.
        if (_LastInterrogateMessage.Node is StreamInputNode streamInputNode)
        {
            streamInputNode.FileNode.ContentWarningAcknowledged = true;
        }

        var node = _LastInterrogateMessage.Node;
        // Recomputed after acknowledging, so the warning hides unless another warning is still
        // active; a null node gives false.
        ShowContentWarning = node?.HasActiveContentWarning() ?? false;
        // Resends the stored request so its recipients handle the node again with the warning
        // acknowledged.
        Messenger.Send(_LastInterrogateMessage);
        // An empty property name signals that every property changed.
        OnPropertyChanged(string.Empty);
    }

    void IRecipient<ApplicationShutDownMessage>.Receive(ApplicationShutDownMessage message)
    {
        // A paused player is left as it is.
        if (VideoPlayerViewModel.IsPaused)
        {
            return;
        }

        _ = base.Dispatcher.InvokeAsync(async () =>
        {
            // Waiting here keeps the stop from overlapping other playback work that holds the same
            // semaphore.
            await _PlaySemaphore.WaitAsync();
            try
            {
                await VideoPlayerViewModel.StopAsync();
            }
            finally
            {
                // Released in finally so a failing stop does not block later playback calls.
                _ = _PlaySemaphore.Release();
            }
        });
    }

    [RelayCommand]
    private void OnMoreActions()
    {
        base.Messenger.Send(new OpenMoreActionsMessage());
    }

    private void VideoPlayerViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "CurrentVideoPlaybackContext")
        {
            // Capture availability depends on the playback context, so it is rechecked on the
            // dispatcher when that changes.
            HandleCaptureCommand.DispatchCanExecuteChanged(Dispatcher);
        }
    }

    protected override void DispatchPlaybackCanExecuteChangedCommands()
    {
        base.DispatchPlaybackCanExecuteChangedCommands();
        OnPropertyChanged("ShareExtendedMetadataCommand");
        OnPropertyChanged("ToggleMuteCommand");
    }

    protected virtual void Dispose(bool disposing)
    {
        // Managed resources are released only on the first explicit dispose; _SetMarksDelay may
        // never have been created.
        if (!_Disposed && disposing)
        {
            _PlaySemaphore.Dispose();
            _FrameStepping.Dispose();
            _SetMarksDelay?.Dispose();
        }

        _Disposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // While _IsClearingPlayer is nonzero, every notification is dropped; Interlocked.Read
        // gives an atomic 64-bit read.
        if (Interlocked.Read(ref _IsClearingPlayer) == 0)
        {
            base.OnPropertyChanged(e);
        }
    }

    void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage message)
    {
        if (message.Node is BaseInputNode node)
        {
            _References.Remove(node);
        }
    }

    private bool LoopInOutMarks { get; set; }

    public IReadOnlyList<BaseInputNode> References => _References;

    private void ReloadReferences()
    {
        // The lock keeps clearing and refilling as one step, so readers never see a half-built
        // list.
        lock (_ReferencesLock)
        {
            _References.Clear();
            _References.AddRange(FindRelatedFiles(CurrentFileNode!));
        }
    }

    private void RegisterMetadataUpdateHandlers(BaseInputNode? previousNode, BaseInputNode? node)
    {
        // Detaching from the previous node first means that, if both arguments are the same node,
        // it ends with exactly one handler.
        Metadata(previousNode).ForEach(x => x.Updated -= OnMetadataUpdated);
        Metadata(node).ForEach(x => x.Updated += OnMetadataUpdated);
    }

    /// <summary>
    /// Metadata of the file shown changed (date, place, names): bindings on the current node are refreshed.
    /// </summary>
    private void OnMetadataUpdated(object? sender, ReadOnlyMemory<string> keys) =>
        Dispatcher.Invoke(() => OnPropertyChanged(nameof(CurrentFileNode)));
}
