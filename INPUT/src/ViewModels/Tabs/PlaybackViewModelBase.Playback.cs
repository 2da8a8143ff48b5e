/*
 * Handles play and pause toggling, follows changes of the current file and node, and keeps the
 * current frame in step with player events and decoded images. Pause and resume run on the thread
 * pool. A resume either continues the player as it is or seeks to a given frame, and backward
 * playback takes priority over both. Teardown cancels all pending work before it stops the player,
 * and disposal releases the frame-stepping resource last.
 */
using System.IO;
using INPUT.Common;
using Dpi = INPUT.Interfaces.Dpi;
using Stream = INPUT.Lib.Models.Stream;
using Frame = INPUT.Lib.Models.Framing.Frame;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using Microsoft.Extensions.Logging;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Tabs;

public partial class PlaybackViewModelBase
{
    /// <summary>
    /// Both branches return the thread-pool task, so callers can await the whole toggle; a player
    /// call that returns false is only logged and never raised.
    /// </summary>
    public Task TogglePlaybackAsync(Frame frame, bool pause)
    {
        if (pause)
        {
            return Task.Run(async () =>
            {
                if (!await VideoPlayerViewModel.Pause().ConfigureAwait(false))
                    Logger.LogDebug("Pause() returned before player realized.");
            });
        }

        return Task.Run(async () =>
        {
            // A video with no still frame image resumes plainly through Play once OnBeforeResume
            // approves. Audio-only files, or videos showing a frame image, go through
            // SeekAndPlayAsync with the given frame.
            if (!VideoPlayerViewModel.IsAudioOnly && VideoPlayerViewModel.FrameImage is null)
            {
                if (!await OnBeforeResume())
                    return;

                if (!await VideoPlayerViewModel.Play().ConfigureAwait(false))
                    Logger.LogDebug("PlayAsync() returned before player realized.");
                return;
            }

            await Task.Run(() => SeekAndPlayAsync(frame)).ConfigureAwait(false);
        });

        async Task SeekAndPlayAsync(Frame frame)
        {
            try
            {
                // During backward playback a resume only cancels it and switches the direction to
                // forward; PlayFromFrameAsync is not called on this path.
                if (PlaybackDirection == PlaybackDirection.Backward)
                {
                    BackwardsPlaybackCancellationManager.Cancel();
                    PlaybackDirection = PlaybackDirection.Forward;
                    return;
                }

                await VideoPlayerViewModel.PlayFromFrameAsync(frame).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the toggle task does not fault because
                // of them.
                Logger.LogWarning(e, "Could not pause video player at end of playback segment: {Message}", e.Message);
            }
        }
    }
    partial void OnCurrentFileChanged(VideoFileInfo? value)
    {
        OnCurrentFileChangedCore(value);
        DispatchPlaybackCanExecuteChangedCommands();
    }

    /// <summary>
    /// The generated setter calls this before storing value, so CurrentFileNode still holds the
    /// previous node here.
    /// </summary>
    partial void OnCurrentFileNodeChanging(BaseInputNode? value)
        => OnCurrentFileNodeChangingCore(value!, CurrentFileNode!);

    partial void OnCurrentFileNodeChanged(BaseInputNode? value)
    {
        // Here the property already holds value, so both arguments are the new node.
        OnCurrentFileNodeChangedCore(value!, CurrentFileNode!);
        DispatchPlaybackCanExecuteChangedCommands();
    }

    /// <summary>
    /// Takes the frame the player reports, looked up in the index of the current file, as the current frame.
    /// </summary>
    private async void CurrentFrameChanged(object? sender, FrameEventArgs e)
    {
        if (CurrentFile?.Index is not IIndex index)
            return;

        var frame = await GetFrameFromIndex(index, e.FrameData);
        // A missing frame, or a veto from OnCurrentFrameChanging, leaves CurrentFrame untouched.
        if (frame is null || !await OnCurrentFrameChanging(CurrentFrame, frame))
            return;

        CurrentFrame = frame;
    }

    /// <summary>
    /// Shows the decoded frame in the player and takes it as the current frame.
    /// </summary>
    private async Task DisplayFrameImageAsync(AvFrameWrapper wrapper, Frame frame, CancellationToken token)
    {
        var image = await BitmapService.GetFrameImage(wrapper, VideoPlayerViewModel.FrameImage, Dpi.Current, token).ConfigureAwait(false);
        // Checking again after the conversion keeps a cancelled request from replacing the shown
        // image or the current frame.
        token.ThrowIfCancellationRequested();
        // FrameImage is assigned on the dispatcher thread, and CurrentFrame only changes after
        // that assignment has completed.
        await Dispatcher.InvokeAsync(() => { VideoPlayerViewModel.FrameImage = image; });
        CurrentFrame = frame;
    }

    /// <summary>
    /// Remembers the snap-to request and moves to the frame it names.
    /// </summary>
    protected Task OnSnapToMessage(SnapToMessage message) => SnapTo(message);

    /// <summary>
    /// Loads the node's file into the player.
    /// </summary>
    protected virtual Task InitializePlayer(BaseInputNode node, VideoFileInfo currentFile, CancellationToken token = default)
        => PlayVideoAsync(currentFile, node, token);

    /// <summary>
    /// Cancels pending loads and steps, stops the player and forgets the current file.
    /// </summary>
    protected virtual async Task ClearPlayerAsync()
    {
        // Marks the teardown as in progress; the finally block resets the flag even when StopAsync
        // throws.
        Interlocked.Exchange(ref _IsClearingPlayer, 1);
        try
        {
            LoadCancelManager.Cancel();
            IndexCancellationManager.Cancel();
            BackwardsPlaybackCancellationManager.Cancel();
            CancelFrameStep();
            await VideoPlayerViewModel.StopAsync().ConfigureAwait(false);
            CurrentFile = null;
            CurrentFileNode = null;
            MetadataViewModel = null;
            // The frame resets to Frame.Empty, not null.
            CurrentFrame = Frame.Empty;
        }
        finally
        {
            Interlocked.Exchange(ref _IsClearingPlayer, 0);
        }
    }

    /// <summary>
    /// Releases what this view model owns.
    /// </summary>
    protected virtual void DisposeOwnedResources()
    {
        CancelFrameStep();
        LoadCancelManager.Cancel();
        IndexCancellationManager.Cancel();
        BackwardsPlaybackCancellationManager.Cancel();
        // Only _FrameStepping is disposed; the cancellation managers are just cancelled.
        _FrameStepping.Dispose();
    }
}
