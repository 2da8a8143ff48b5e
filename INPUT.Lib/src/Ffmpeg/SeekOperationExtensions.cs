/*
 * Turns a frame model into a seek: files in byte mode seek to the frame's byte position, others
 * seek by PTS, and a frame without a PTS throws InvalidOperationException.
 */
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Ffmpeg;

public static class SeekOperationExtensions
{
    public static SeekOperation SeekFrame(this VideoFileInfo fileInfo, Models.Framing.Frame frame, Rational timeBase)
    {
        ArgumentNullException.ThrowIfNull(frame);
        ArgumentNullException.ThrowIfNull(fileInfo);
        
        if (fileInfo.Metadata.SeekMode == SeekMode.Bytes)
            return SeekOperation.ByteSeek(frame.BytePosition, frame.StreamIndex);

        if (frame.Pts is { } pts)
        {
            // A non-positive PTS on a frame with a positive index is replaced by its time position
            // in time-base units, e.g. 2.5 s at 1/90000 gives 225000.
            if (frame is { Pts: <= 0, HasIndex: true, Index: > 0, AdjustedTimePosition: > 0 })
            {
                return SeekOperation.PtsSeek(
                    TimeSpan.FromSeconds((double)frame.AdjustedTimePosition).ToLong(timeBase),
                    frame.StreamIndex);
            }

            return SeekOperation.PtsSeek(pts, frame.StreamIndex);
        }

        throw new InvalidOperationException();
    }
}
