/*
 * Switches the loaded file's selected audio or video stream to another stream of the same kind,
 * then tells the player the media changed. Each method reads the current stream properties and
 * returns early when a needed one is null. It then awaits the player, replaces the stream through
 * CycleStreams with a stream-kind predicate, and awaits MediaUpdated. The video paths record
 * whether the player was paused before the update and call Play afterward only if it was not.
 */
#region using

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Models;
using INPUT.Converters;
using INPUT.Lib.Extensions;
using INPUT.Models;
using INPUT.Services;
using INPUT.Views.Interrogate;
using INPUT.Views.Mapping;
using INPUT.Views.Ffplay;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    #region private methods
    public async Task CycleAudio()
    {
        // The property is read once into a local so the null check and the index passed on refer
        // to the same stream.
        var audioStream = AudioStream;
        if (audioStream is null)
        {
            return;
        }

        var player = await GetPlayer().ConfigureAwait(false);

        AudioStream = CycleStreams(File?.Metadata.Streams,
            audioStream.Index,
            x => x.IsAudio);
        await player.MediaUpdated();
    }

    private async Task PivotVideoStreamTo()
    {
        var file = File;
        if (file is null)
        {
            return;
        }

        var videoStream = VideoStream;
        if (videoStream is null)
        {
            return;
        }

        var player = await GetPlayer().ConfigureAwait(false);

        VideoStream = CycleStreams(file.Metadata.Streams, videoStream.Index, (x => x.IsVideo));

        // This is read before MediaUpdated, which may change the paused state, and it decides
        // whether Play is called afterward.
        var wasPaused = player.IsPaused;

        await player.MediaUpdated();

        // FrameImage is cleared after the update, so a frame taken from the previous stream is not
        // kept.
        FrameImage = null;

        if (wasPaused is false)
        {
            await player.Play();
        }
    }

    private async Task PivotVideoStream()
    {
        var file = File;
        if (file is null)
        {
            return;
        }

        var player = await GetPlayer().ConfigureAwait(false);
        var wasPaused = player.IsPaused;

        var audioStream = AudioStream;
        if (audioStream is not null)
        {
            // Audio is switched only when a stream is already selected; when none is selected it
            // stays null.
            AudioStream = CycleStreams(file.Metadata.Streams, audioStream.Index, x => x.IsAudio);
        }

        if (VideoStream is not null)
        {
            // Video switching is handed to CycleVideo and runs only when a video stream is
            // selected.
            await CycleVideo().ConfigureAwait(false);
        }

        // One MediaUpdated call here covers both the audio and video changes made above.
        await player.MediaUpdated();

        if (wasPaused is false)
        {
            await player.Play();
        }
    }

    #endregion
}
