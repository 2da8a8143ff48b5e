using System.IO;
using INPUT.Common;
using Dpi = INPUT.Interfaces.Dpi;
using Stream = INPUT.Lib.Models.Stream;
using Frame = INPUT.Lib.Models.Framing.Frame;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs;

public partial class PlaybackViewModelBase
{
    /// <summary>
    /// Pause and play both run on the thread pool, so the returned task completes after the player
    /// call finishes, not when this method returns.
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
            // With no frame image shown and video present, playback resumes where it stopped
            // instead of seeking to the given frame.
            if (!VideoPlayerViewModel.IsAudioOnly && VideoPlayerViewModel.FrameImage is null)
            {
                // A false result from OnBeforeResume cancels the resume and the player is left
                // untouched.
                if (!await OnBeforeResume())
                    return;

                if (!await VideoPlayerViewModel.PlayAsync().ConfigureAwait(false))
                    Logger.LogDebug("PlayAsync() returned before player realized.");
                return;
            }

            await Task.Run(() => SeekAndPlayAsync(frame)).ConfigureAwait(false);
        });

        async Task SeekAndPlayAsync(Frame frame)
        {
            try
            {
                // While backward playback is running, a play request only cancels it and switches
                // direction to forward; it does not seek to the frame.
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
                // Failures are logged and swallowed, so the toggle task never faults from here.
                Logger.LogWarning(e, "Could not pause video player at end of playback segment: {Message}", e.Message);
            }
        }
    }
}
