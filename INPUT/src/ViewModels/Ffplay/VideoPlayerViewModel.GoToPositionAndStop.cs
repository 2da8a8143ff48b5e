/*
 * Moves a player to a requested position or stops it, and clears FrameImage in both cases. For
 * non-audio files whose metadata uses byte seeking, the position is a percentage. That percentage
 * becomes a byte offset taken from a loaded frame index, or else estimated from the file size
 * adjusted for skipped leading bytes. All other files seek by seconds.
 */
using System.IO;
using System.Windows;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Services;

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    public async Task GoToPositionAsync(double position)
    {
        // Negative positions throw; values above 100 are clamped only on the byte-seek path.
        Guard.IsGreaterThanOrEqualTo(position, 0);
        var player = await GetPlayer().ConfigureAwait(false);

        if (IsAudioOnly == false && File?.Metadata is { } metadata
            && metadata.SeekMode is SeekMode.Bytes)
        {
            if (position > 100) position = 100;
            // Converts the percentage to a fraction, so 50 becomes 0.5.
            position /= 100;
            long? filePosition = null;
            var index = File?.Index;
            var stream = _VideoStream;
            if (index is { IsLoaded: true } && stream is not null)
            {
                // If we have a frame index, use it to calculate the file position
                // more accurately.
                var frameCount = index.GetFrameCount(stream.Index);
                // The target frame is the same fraction of the stream's frame count, so 0.5 of
                // 1000 frames gives index 500.
                var frame = await index.GetFrame(new Frame
                {
                    Index = (int)Math.Floor(frameCount * position),
                    StreamIndex = stream.Index
                }, 0, SeekMode.Bytes, CancellationToken.None).ConfigureAwait(false);
                filePosition = frame?.BytePosition;
            }

            // Default to using the file size and metadata to estimate the file position
            if (filePosition is null)
            {
                if (metadata is not null && metadata.SkipInitialBytes > 0)
                {
                    // If we've skipped some bytes at the start, we need to account for that
                    // in the calculation.
                    var format = metadata.Format;
                    if (format is not null)
                    {
                        var size = format.Size;
                        // Rescales the fraction into the bytes after the skipped start: with 100
                        // of 1000 bytes skipped, skipRatio is 0.1, scale is 0.9, and 0.5 becomes
                        // 0.1 + 0.45 = 0.55.
                        var skipRatio = (double)metadata.SkipInitialBytes / size;
                        var scale = 1 - skipRatio;
                        position = skipRatio + scale * position;
                    }
                }

                filePosition = GetBytePosition(position);
            }

            // With an index and stream, the previous keyframe found for the target byte is passed
            // to Seek as well; this lookup runs even when the index is not loaded.
            if (index is not null && stream is not null)
            {
                var keyFrameAtPos =
                    await index.GetPreviousKeyFrameByBytePosition(stream.Index, filePosition!.Value)
                        .ConfigureAwait(false);
                // Once we have a keyframe, use it to seek to a more accurate position.
                var result = keyFrameAtPos is not null
                    ? await player.Seek(filePosition.Value, keyFrameAtPos.BytePosition)
                        .ConfigureAwait(false)
                    : await player.Seek(filePosition.Value).ConfigureAwait(false);
            }
            else
            {
                await player.Seek(filePosition!.Value).ConfigureAwait(false);
            }
        }
        else
        {
            // Audio-only files and other seek modes read position as seconds.
            var ts = TimeSpan.FromSeconds(position);
            await player.Seek(ts, true).ConfigureAwait(false);
        }

        FrameImage = null;
    }

    public async Task StopAsync()
    {
        // Uses the existing Player without creating one; with none, only FrameImage is cleared.
        var player = Player;
        if (player is not null)
        {
            await player.Stop();
        }

        FrameImage = null;
    }
}
