using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Format;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.DataChunking;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Extensions for input node data to compute values spcific to the given node(s).
/// </summary>
/// <remarks>
/// Needs a stream to index, so it belongs here.
/// </remarks>
public static class NodeDataMixins
{
    /// <summary>
    /// Chunks are read 64 KB at a time, and each chunk also carries H264ReferenceByteLen bytes of
    /// overlap so that a pattern lying across a chunk boundary is still found.
    /// </summary>
    private const int ChunksizeBytes = 0x10000; // 64KByte
    private static readonly ReadOnlyMemory<byte> _H264StartPattern = new byte[] { 0, 0, 1 };

    private const int H264ReferenceByteLen = 10;
    private const int H264LookaheadByteLen = 400;

    private const byte H264LeastSignificantByteSpsWildcard = 7;
    private const byte H264LeastSignificantBytePpsNalWildcard = 8;
    private const byte H264LeastSignificantBytePpsIdrNalWildcard = 5;

    /// <summary>
    /// Determines the skip value based on the H264 NAL pattern.
    /// </summary>
    /// <param name="fileInputNode"></param>
    /// <param name="logger">Extended logging from this process inserted into the query logger.</param>
    /// <returns></returns>
    public static long GetH264SkipBytes(this FileInputNodeData fileInputNode, ILogger logger)
    {
        logger.LogInformation("Checking file {filePath} for H264 pattern", fileInputNode.FilePath);

        // A return of -1 means no reference pattern was matched, and the caller falls back to
        // ffmpeg's own skipping.
        long fileState = GetFileStart(fileInputNode.FilePath);
        return fileState;
    }

    private static long GetFileStart(string filePath)
    {
        // The NAL references need to match the read, as the search sort of wants to treat the stream as files it
        // can open and chunk separately.

        // 1. Get reference NAL
        ReadOnlySpan<byte> refIo = File.Exists(filePath) ? GetH264ReferenceSpan(filePath) : null;

        // An empty span, which includes the null returned by GetH264ReferenceSpan and a missing
        // file, skips the scan and yields -1.
        if (refIo.Length > 0)
        {
            // 2. Process lookbehind from start frame.
            using System.IO.Stream stream = File.OpenRead(filePath);
            using DataChunker dataChunker = new(stream, ChunksizeBytes, H264ReferenceByteLen);
            // The second pass starts again from the beginning of the file, so the result is the
            // first place where the 10 reference bytes taken from the midpoint appear. This may
            // come before the midpoint.
            DataChunk chunk = dataChunker.GetNextChunk(out bool available);

            while (available)
            {
                // Position to the start of SPS from reference NAL.
                long index = chunk.AbsoluteIndexOf(refIo);
                // AbsoluteIndexOf gives a position in the file, not in the chunk, so it can be
                // returned as the byte skip directly.
                if (index >= 0)
                {
                    return index;
                }

                chunk = dataChunker.GetNextChunk(out available);
            }
        }

        // If not found, ffmpeg skip
        return -1;
    }

    /// <summary>
    /// This gets us a reference to the 10 byte array pattern at the beginning of the NAL pattern for a H264 encoded
    /// data chunk.
    ///
    /// These are:
    /// -- SPS NAL Pattern:   7
    /// -- PPS NAL Pattern:   8
    /// -- IDR NAL Pattern:   5
    ///
    /// The first 3 bytes are all 0 0 1 and are usually just skipped over by our parsing approach.
    ///
    /// This is necessary to get proper skip values from a given midpoint in the stream:
    ///
    /// 1. Move to the midpoint of the video file.
    /// 2. Look for NAL pattern values.
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    private static ReadOnlySpan<byte> GetH264ReferenceSpan(string filePath)
    {
        using System.IO.Stream stream = File.OpenRead(filePath);

        using SpanOwner<byte> lookaheadBuffer = SpanOwner<byte>.Allocate(H264LookaheadByteLen);

        using DataChunker dataChunker = new(stream, ChunksizeBytes, H264ReferenceByteLen);

        // 1. Move to the midpoint of the video file.
        stream.Seek(stream.Length / 2, SeekOrigin.Begin);

        // The seek above comes before the first GetNextChunk, so this scan starts at the midpoint.
        // A file with no SPS/PPS/IDR sequence after the midpoint returns null, even if one exists
        // earlier.
        DataChunk chunk = dataChunker.GetNextChunk(out bool available);

        while (available)
        {
            // 2. Look for NAL pattern values:
            // Move to the SPS NAL value
            int offset = chunk.IndexOfWithLeastSignificantNibbleWildcardSearch(_H264StartPattern.Span, H264LeastSignificantByteSpsWildcard);

            // An offset is only accepted when the three NAL types follow in order: an SPS, then a
            // PPS within 400 bytes of it, then an IDR within 400 bytes of the PPS. A lone SPS
            // match moves on to the next chunk.
            if (offset >= 0)
            {
                // The lookahead starts just after the 0 0 1 start code. For example, a chunk at
                // 5000 with a match at offset 12 gives 5000 + 12 + 3 = 5015.
                long indexOfSpsWildcard = chunk.DataLocation + offset + _H264StartPattern.Length;

                // Jump to indexOfSpsWildcard.
                stream.Seek(indexOfSpsWildcard, SeekOrigin.Begin);

                // The lookahead reads into one shared 400-byte buffer, so its contents are only
                // valid until the next GetChunkOfSize call.
                DataChunk lookaheadChunk = dataChunker.GetChunkOfSize(lookaheadBuffer.Span);
                int offsetSps = lookaheadChunk.IndexOfWithLeastSignificantNibbleWildcardSearch(_H264StartPattern.Span, H264LeastSignificantBytePpsNalWildcard);

                if (offsetSps >= 0)
                {
                    // Jump to spsLocation.
                    stream.Seek(indexOfSpsWildcard + offsetSps + _H264StartPattern.Length, SeekOrigin.Begin);

                    lookaheadChunk = dataChunker.GetChunkOfSize(lookaheadBuffer.Span);
                    int offsetPps = lookaheadChunk.IndexOfWithLeastSignificantNibbleWildcardSearch(_H264StartPattern.Span, H264LeastSignificantBytePpsIdrNalWildcard);

                    if (offsetPps >= 0)
                    {
                        // Read from stored lookbehind buffer where the start pattern was found.
                        ReadOnlySpan<byte> refs = chunk.Read(offset, H264ReferenceByteLen)
                            .ToArray();

                        return refs;
                    }
                }
            }

            chunk = dataChunker.GetNextChunk(out available);
        }

        // A null array becomes an empty ReadOnlySpan, which the caller treats as "not found".
        return null;
    }

    /// <summary>
    /// A file group produces one graph for each file, in group order, while any other node becomes
    /// a single graph. An empty group produces no graphs.
    /// </summary>
    public static IEnumerable<ExecutionGraph> GetExecutionGraphs(this IInputNodeData nodeData)
    {
        switch (nodeData)
        {
            case FileGroupInputNodeData fileGroupNodeData:
                {
                    foreach (BaseFileInputNodeData file in fileGroupNodeData.Files)
                    {
                        yield return new ExecutionGraph(new INodeData[] { file });
                    }

                    break;
                }

            default:
                yield return new ExecutionGraph(new INodeData[] { nodeData });
                break;
        }
    }

    public static async Task<SeekOperation> ToSeek(
        this IInputNodeData nodeData,
        int streamIndex,
        IIndexService indexService,
        CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(nodeData);

        Models.VideoFileInfo? fileInfo = await indexService.GetFileInfo(nodeData, null, token)
            .ConfigureAwait(false);

        if (fileInfo == null)
        {
            throw new ArgumentException($"Could not load file info for {nodeData.Name}", nameof(nodeData));
        }

        // The order of the checks matters. A time subclip with a known PTS seeks by PTS, and one
        // without a PTS falls back to its in-frame byte position.
        if (nodeData is ISubclipNodeData
            {
                Subclip:
                    {
                        SeekMode: Models.SeekMode.Time,
                        InFrame: { Pts: long pts }
                    } subclip
            })
        {
            return SeekOperation.PtsSeek(pts, streamIndex);
        }

        if (nodeData is ISubclipNodeData
            {
                Subclip:
                    {
                        SeekMode: Models.SeekMode.Time,
                        InFrame: { Pts: null }
                    } fallbackSubclip
            })
        {
            return SeekOperation.ByteSeek(fallbackSubclip.InFrame.BytePosition, streamIndex);
        }

        if (nodeData is ISubclipNodeData
            {
                Subclip:
                    {
                        SeekMode: Models.SeekMode.Bytes
                    } byteSubclip
            })
        {
            return SeekOperation.ByteSeek(byteSubclip.InFrame.BytePosition, streamIndex);
        }

        // Only a subclip with some other seek mode reaches this point. A node with a null subclip
        // goes on to the file-level seek from position 0.
        if (nodeData is ISubclipNodeData { Subclip: not null })
        {
            throw new InvalidOperationException("Invalid seek mode.");
        }

        return fileInfo.Metadata.SeekMode switch
        {
            Models.SeekMode.Time => SeekOperation.PtsSeek(0, streamIndex),
            Models.SeekMode.Bytes => SeekOperation.ByteSeek(0, streamIndex),
            _ => throw new InvalidOperationException("Invalid seek mode.")
        };
    }

    /// <summary>
    /// Calculates the gap, whether positive or negative between a file and the subsequent file in a group.
    /// All unknown times are excluded from the output sequence.
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="timeZoneProvider"></param>
    /// <returns></returns>
    public static IEnumerable<TimeSpan> CalculateGapTimes(
        this IReadOnlyList<INodeData> nodes,
        ITimeZoneProvider timeZoneProvider)
    {
        // The loop yields exactly Count - 1 values, one for each adjacent pair, and yields nothing
        // for 0 or 1 nodes. Contrary to the summary, unknown values are not left out: they are
        // yielded as TimeSpan.MinValue.
        for (int i = 0; i < nodes.Count - 1; i++)
        {
            DateTime start;
            TimeSpan duration;

            if (nodes[i] is BaseInputNodeData
                {
                    NodeMetadata: var nodeMetadata
                } node
                && nodeMetadata.GetFileDateTime(timeZoneProvider.Current) is { } nodeDateTime
                && node.Duration() is { } dur
                && dur.TotalSeconds >= 0)
            {
                start = nodeDateTime;
                duration = dur;
            }
            else
            {
                yield return TimeSpan.MinValue;
                continue;
            }

            if (nodes[i + 1] is BaseInputNodeData
                {
                    NodeMetadata: var nextNodeMetadata
                }
                && nextNodeMetadata.GetFileDateTime(timeZoneProvider.Current) is { } nextNodeDateTime)
            {
                // A negative gap means the clips overlap. For example, if the next clip starts at
                // 10:00:05 and this one starts at 10:00:00 with a 10 s duration, the gap is -5 s.
                yield return nextNodeDateTime - (start + duration);
                continue;
            }

            yield return TimeSpan.MinValue;
        }
    }

    /// <summary>
    /// Calculates the padding animation to apply so that all deltas are positive and all clips start from absolute zero.
    ///
    /// Input clips that have unknown dates, and therefore are not placed in the output graph, are ignored.
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="alignDateTime">Whether to change the absolute start of the render based on the earliest clip.</param>
    /// <param name="timeZoneProvider"></param>
    /// <returns></returns>
    public static IEnumerable<(
        TimeSpan? start,
        TimeSpan? duration)> CalculateTimePadding(
        this IReadOnlyList<INodeData> nodes,
        bool alignDateTime,
        ITimeZoneProvider timeZoneProvider)
    {
        // The result has one entry for each node, in order, with null for any node that is not a
        // BaseInputNodeData.
        if (nodes.Count == 0)
        {
            yield break;
        }

        var opNodes
            = nodes.Select(x =>
                    x is BaseInputNodeData baseInputNodeData
                        ? (
                            Start: baseInputNodeData.Start(timeZoneProvider),
                            Duration: baseInputNodeData.Duration())
                        : ((DateTime? Start, TimeSpan? Duration)?)null)
                .ToArray();

        if (alignDateTime)
        {
            // This is what gets span offset at the very beginning - in other words, if you just placed all
            // clips on a track, the start would be this.
            DateTime? minStart = opNodes
                .Select(x => x?.Start)
                .OfType<DateTime>()
                .ToList() is { Count: > 0 } startTimes
                ? startTimes.Min()
                : null;

            // This is the end of the whole timeline measured from the earliest start. A clip with
            // no start is treated as starting at minStart, so only its duration counts. For
            // example, clips at 0 s/10 s and 5 s/20 s give maxEnd = 25 s.
            TimeSpan? maxEnd = opNodes.Max(x => ((x?.Start ?? minStart) - minStart + x?.Duration) ?? x?.Duration);

            // We need to figure out the span between now and max end.
            DateTime? delta = minStart + maxEnd;

            // If delta is null, we don't have any start or end times.
            if (minStart == null && maxEnd == null)
            {
                yield break;
            }

            foreach (var node in opNodes)
            {
                // If the start time is null, this node, and its duration value are effectively ignored.

                var (start, duration) = node ?? (null, null);

                // Output the alignment.
                TimeSpan? deltaStart = start - minStart;
                // This is the tail padding from the end of the clip to the end of the timeline.
                // Continuing the example, the first clip gets 25 - 10 = 15 s and the second gets
                // 0.
                TimeSpan? deltaDuration = delta - (start + duration);

                // This gets null if the node has a defined start time and a null duration
                // i.e. undefined duration node.
                var deltaEnd = deltaDuration ?? maxEnd - duration;

                yield return (
                    start: deltaStart,
                    duration: deltaEnd
                );
            }
        }
        else
        {
            // Without alignment, every clip is treated as starting at 0 and is padded up to the
            // longest duration. If all durations are null, every entry is (null, null).
            TimeSpan? maxEnd = opNodes.Max(x => x?.Duration);

            foreach (var node in opNodes)
            {
                // If the duration is null, the node gets the longest duration.
                TimeSpan? delta = maxEnd - node?.Duration;

                yield return (
                    start: null,
                    duration: delta ?? maxEnd
                );
            }
        }
    }

    /// <summary>
    /// Gets the start time of a given node based on its metadata values.
    /// </summary>
    /// <param name="node"></param>
    /// <param name="timeZoneProvider"></param>
    /// <returns></returns>
    public static DateTime? Start(this BaseInputNodeData node, ITimeZoneProvider timeZoneProvider)
    {
        return node.NodeMetadata.GetFileDateTime(timeZoneProvider.Current);
    }

    /// <summary>
    /// Calculates the duration of a given file, or in the case of byte seek, tries to calculate the duration
    /// based on bitrate and file length if possible.
    /// </summary>
    /// <param name="node"></param>
    /// <returns>The duration, of if not possible, an undefined value.</returns>
    public static TimeSpan? Duration(this BaseInputNodeData node)
    {
        return node switch
        {
            ISubclipNodeData
            {
                Subclip:
                    {
                        SeekMode: Models.SeekMode.Time,
                        StartingFrame: {} startingFrame,
                        EndingFrame: {} endingFrame
                    } subclip
            } =>
                node.InputFrameRate is {} frameRate
                    ? TimeSpan.FromSeconds((endingFrame.Index - startingFrame.Index + 1) / frameRate)
                    : TimeMarkOutArgument.TimeMarkOut(startingFrame, endingFrame),
            FileInputNodeData fileInputNodeData
                =>
                    GetFileDuration(fileInputNodeData),
            StreamInputNodeData { Stream: {} } stream
                =>
                    CalcuateByteSeekingTimeSpan(stream),
            _ => null
        };

        TimeSpan? GetFileDuration(FileInputNodeData find)
        {
            if (find.Streams.Count == 0)
            {
                return null;
            }

            // A file's duration is the longest duration among its streams, and a file with no
            // streams has no duration.
            return find.Streams.Max(Duration);
        }
    }

    /// <summary>
    /// Byte seek calculates from its "native bitrate" - so to match roughly from
    /// a duration estimate from a video file, multiply this value by fps.
    /// </summary>
    /// <param name="l"></param>
    /// <returns></returns>
    private static TimeSpan? CalcuateByteSeekingTimeSpan(StreamInputNodeData l)
    {
        // A stream with no usable stored duration can still be estimated from the index count
        // divided by fps. For example, 300 indexed entries at 25 fps give 12 s.
        if(l
            is not { Stream:
                { Duration: > 0 }
            })
        {
            if (l?.Stream is
                    {
                        Duration: 0,
                        FramesPerSecond: > 0
                    } frameStream
                && l.FileNodeData
                    is { } fileNode
                && fileNode.Index
                    is { } index)
            {
                return TimeSpan.FromSeconds(index.Count / frameStream.FramesPerSecond.Value);
            }

            // Null marks an unknown duration, as for any other node without one.
            return null;
        }

        return TimeSpan.FromSeconds(l.Stream.Duration);
    }
}
