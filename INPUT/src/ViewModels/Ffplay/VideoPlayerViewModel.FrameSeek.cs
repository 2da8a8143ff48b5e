/*
 * Moves the player to a chosen frame or time. PlayFromFrameAsync sets the audio or video stream
 * from the frame's stream index. An audio frame with an adjusted time is sought by seconds; any
 * other frame is sought from its previous key frame, found in the file index. It then clears
 * FrameImage and plays unless asked to stay paused. Seek either passes the time straight to the
 * player or turns it into a frame number and seeks to that frame's byte position.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    public async Task<bool> PlayFromFrameAsync(Frame frame, bool isPaused = false, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(frame);

        var stream = File?.GetStream(frame.StreamIndex);

        // A null stream, as when File is null, is stored as VideoStream.
        if (stream is { IsAudio: true }) AudioStream = stream;
        else VideoStream = stream;

        var player = await GetPlayer().ConfigureAwait(false);

        bool seeked;

        if (stream is { IsAudio: true } && frame.AdjustedTimePosition is { } fap)
        {
            seeked = await player.Seek(TimeSpan.FromSeconds(fap), true).ConfigureAwait(false);
        }
        else
        {
            var index = File?.Index;

            // Without an index, an earlier key frame or a non-negative distance, no seek happens
            // and false is returned.
            if (index is null) return false;

            var keyFrame = await index.GetPreviousKeyFrame(frame, token).ConfigureAwait(false);

            if (keyFrame is null) return false;

            var distance = await index.GetDistance(keyFrame, frame).ConfigureAwait(false);

            if (distance < 0) return false;

            // Any mode other than Bytes, including missing metadata, falls back to Time.
            var seekMode = File?.Metadata.SeekMode is SeekMode.Bytes
                ? SeekMode.Bytes
                : SeekMode.Time;

            seeked = await player.Seek(frame, keyFrame, seekMode).ConfigureAwait(false);
        }

        FrameImage = null;

        // When playing, Play's result is returned even if the seek failed.
        if (isPaused) return seeked;

        return await player.Play();
    }

    public async Task Seek(TimeSpan timeSpan, double? inputFrameRate)
    {
        var file = File;

        if (file is null || GetCurrentStreamIndex() is not { } streamIndex) return;

        var player = Player;

        if (player is null) return;

        if (file.Metadata is { SeekMode: SeekMode.Time })
        {
            await player.Seek(timeSpan, true);
            return;
        }

        if (file.Metadata is not { } metadata || file.Index is not { } index) return;

        // For example, 2.5 s at the fallback 25 fps gives Math.Round(62.5), which rounds to even,
        // so 62.
        double frameRate = inputFrameRate ??
                           metadata.Streams?[streamIndex].FramesPerSecond ?? 25d;

        var targetFrame = (int)Math.Round(timeSpan.TotalSeconds * frameRate);

        var frameCount = index.GetFrameCount(streamIndex);

        // Target index within the bounds of the total frame count
        if (frameCount == 0 || targetFrame > frameCount) return;

        var firstFrame = await index.GetFirstFrame(streamIndex).ConfigureAwait(false);

        if (firstFrame is null) return;

        // The target is counted from the stream's first frame in byte mode.
        var frame = await index.GetFrame(firstFrame, targetFrame, SeekMode.Bytes, CancellationToken.None).ConfigureAwait(false);

        if (frame is null) return;

        var position = frame.BytePosition;
        await player.Seek(position);
    }
}
