/*
 * Adds a Seek extension to IVideoPlayer that chooses how to reach a frame from the seek mode. Time
 * mode seeks to the frame's adjusted timestamp in seconds. Bytes mode passes the frame's byte
 * offset along with the previous key frame's offset. The result is whatever the chosen player Seek
 * overload reports.
 */
using System;
using System.Threading.Tasks;
using INPUT.Lib.Models;

namespace INPUT.ViewModels.Ffplay;

internal static class VideoPlayerMixins
{
    public static async Task<bool> Seek(
        this IVideoPlayer player,
        Lib.Models.Framing.Frame frame,
        Lib.Models.Framing.Frame prevKeyFrame,
        SeekMode seekMode)
    {
        ArgumentNullException.ThrowIfNull(player, nameof(player));
        ArgumentNullException.ThrowIfNull(frame, nameof(frame));
        
        bool result;
        switch (seekMode)
        {
            case SeekMode.Time:
                // A frame without an adjusted time raises ArgumentException instead of returning
                // false.
                if (frame?.AdjustedTimePosition is double presentationTimeStampDouble)
                {
                    result = await player.Seek(TimeSpan.FromSeconds(presentationTimeStampDouble), true);
                    break;
                }
                else
                {
                    throw new ArgumentException("Frame object does not contain presentation timestamp.", nameof(frame));
                }
            case SeekMode.Bytes:
                result = await player.Seek(frame.BytePosition, prevKeyFrame.BytePosition);
                break;
            // Any mode other than Time or Bytes also throws rather than returning false.
            default:
                throw new ArgumentException($"Unknown seek mode specified '{seekMode}'", nameof(seekMode));
        }
        
        return result;
    }
}
