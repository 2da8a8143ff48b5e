/*
 * Collects the decoded frames of one group of pictures, identified by the byte position of its key
 * frame. Frames live in a SynchronizedCollection, and every multi-step query locks its SyncRoot so
 * the collection cannot change between the emptiness check and the read. Start and end positions
 * are the smallest and largest frame byte positions, or -1 while empty.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using Microsoft.Win32.SafeHandles;

namespace INPUT.Lib.Ffmpeg;

public class Gop
{
    public Gop(long keyFrameBytePosition)
    {
        GopFrames = new SynchronizedCollection<AvFrameWrapper>();
        KeyFrameBytePosition = keyFrameBytePosition;
    }

    public SynchronizedCollection<AvFrameWrapper> GopFrames { get; }
    public long KeyFrameBytePosition { get; }

    internal bool HasFrame(Models.Framing.Frame frame)
    {
        // Matches by byte proximity, not identity: 1000 against 1019 counts as present, 1000
        // against 1020 does not.
        lock (GopFrames.SyncRoot)
            return GopFrames.Any(x => Math.Abs(x.BytePosition - frame.BytePosition) < 20);
    }

    public override string ToString()
    {
        // Formats as start-end:count, e.g. 100-5000:12, or -1--1:0 when empty.
        return $"{StartBytePosition}-{EndBytePosition}:{GopFrames.Count}";
    }

    public long StartBytePosition
    {
        get
        {
            lock (GopFrames.SyncRoot)
            {
                if (!GopFrames.Any()) return -1;
                return GopFrames.Min(x => x.BytePosition);
            }
        }
    }

    public long EndBytePosition
    {
        get
        {
            lock (GopFrames.SyncRoot)
            {
                if (!GopFrames.Any()) return -1;
                return GopFrames.Max(x => x.BytePosition);
            }
        }
    }

    public bool IsComplete { get; set; }


    public void Add(AvFrameWrapper item)
    {
        // Duplicates by Equals are dropped; the check and the add run under the collection's lock.
        lock (GopFrames.SyncRoot)
        {
            if (!GopFrames.Any(x => x.Equals(item)))
                GopFrames.Add(item);
        }
    }

    /// <summary>
    /// First and last key frames follow insertion order, not byte position; the default value comes
    /// back when no key frame is stored.
    /// </summary>
    internal AvFrameWrapper GetFirstKeyFrame()
    {
        lock (GopFrames.SyncRoot)
            return GopFrames.FirstOrDefault(x => x.IsKeyFrame);
    }

    internal AvFrameWrapper GetLastKeyFrame()
    {
        lock (GopFrames.SyncRoot)
            return GopFrames.LastOrDefault(x => x.IsKeyFrame);
    }
}
