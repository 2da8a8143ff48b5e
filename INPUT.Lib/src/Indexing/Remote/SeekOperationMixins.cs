/*
 * Builds seek operations from stored seek data and compares them with index frames or decoded
 * frames. The comparison uses either the presentation timestamp or the byte position, depending on
 * the seek type. The result gives the seek target's order relative to the frame, so a frame before
 * the target compares as 1.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Format;
namespace INPUT.Lib.Indexing.Remote;

using Norderio.Ffmpeg.Util;
using INPUT.Lib.Ffmpeg;

internal static class SeekOperationMixins
{
    /// <summary>
    /// Creates a time-based or byte-based seek operation from the given seek data.
    /// </summary>
    public static SeekOperation GetSeekOperation(this IHaveSeekData seekData)
    {
        // When SeekInTime is set a PTS seek is made; otherwise the stored byte position is used.
        // Both use the same stream index.
        return seekData.SeekInTime
            ? SeekOperation.PtsSeek(seekData.Pts, seekData.StreamIndex)
            : SeekOperation.ByteSeek(seekData.BytePosition, seekData.StreamIndex);
    }

    /// <summary>
    /// These extension members add CompareTo and IsAtBeginning to SeekOperation itself.
    /// </summary>
    extension (SeekOperation seekOperation)
    {
        public int CompareTo(IndexFrame frame)
        {
            // A null seek operation, or any other seek type, falls to the default arm and throws
            // InvalidOperationException.
            return seekOperation?.SeekType switch
            {
                SeekType.Pts => GetPtsCompareTo(seekOperation.GetPts(), frame),
                SeekType.BytePosition => GetByteCompareTo(seekOperation.GetBytePosition(), frame),
                _ => throw new InvalidOperationException()
            };
        }
        
        public int CompareTo(Frame frame)
        {
            return seekOperation?.SeekType switch
            {
                SeekType.Pts => GetPtsCompareTo(seekOperation.GetPts(), frame),
                SeekType.BytePosition => GetByteCompareTo(seekOperation.GetBytePosition(), frame),
                _ => throw new InvalidOperationException()
            };
        }
        
        // A PTS seek is at the beginning when it targets the stream's starting PTS or earlier. A
        // byte seek is at the beginning when its position is zero or less.
        public bool IsAtBeginning(IFfmpegContext context)
        {
            return seekOperation.SeekType switch
            {
                SeekType.Pts => seekOperation.GetPts() <= context.GetStartingPts(),
                SeekType.BytePosition => seekOperation.GetBytePosition() <= 0,
                _ => throw new InvalidOperationException("Invalid seek mode")
            };
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetByteCompareTo(long bytePosition, IndexFrame indexFrame)
    {
        return (indexFrame.PacketPosition - bytePosition) switch
        {
            < 0 => 1,
            > 0 => -1,
            _ => 0
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetByteCompareTo(long bytePosition, Frame avFrame)
    {
        return (avFrame.Position - bytePosition) switch
        {
            < 0 => 1,
            > 0 => -1,
            _ => 0
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetPtsCompareTo(long pts, IndexFrame indexFrame)
    {
        // For example, a target PTS of 1000 against a frame at 900 gives -100 and so returns 1,
        // meaning the target lies after the frame.
        return (indexFrame.Pts - pts) switch
        {
            < 0 => 1,
            > 0 => -1,
            _ => 0
        };
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetPtsCompareTo(long pts, Frame avFrame)
    {
        return (avFrame.Pts - pts) switch
        {
            < 0 => 1,
            > 0 => -1,
            _ => 0
        };
    }
}
