/*
 * Merges the segment files of a parse result into one new media file and gives every packet a
 * fresh PTS. InjectPts collects the codec ids of all segments, picks an output container that
 * accepts them, and runs Merge on the thread pool. Merge opens each segment through AddSegment,
 * which copies its streams into the output and returns a lazy packet sequence. Each packet is
 * retimed by ConstantRate or VariableRate, shifted by the segment's start offset, and gaps are
 * padded with generated null frames. A priority queue then interleaves the sequences by PTS into
 * the output.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.native.avutil;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using Norderio.Ffmpeg.native.avcodec;
using DateTime = System.DateTime;

namespace INPUT.Lib.CalreroParser;

public class PtsInjectionService : IPtsInjectService
{
    private readonly ITempFileManager _tempFileManager;
    private readonly ILogger<PtsInjectionService> _logger;

    public PtsInjectionService(ITempFileManager tempFileManager, ILogger<PtsInjectionService> logger)
    {
        _tempFileManager = tempFileManager;
        _logger = logger;
    }

    /// <summary>
    /// Throws NotSupportedException before any file is written when no output format accepts every
    /// codec found in the segments.
    /// </summary>
    public async Task<FileInfo> InjectPts(CalreroParseResult parseResult, IProgress<ProcessingProgress> progress, CancellationToken token)
    {
        // Opens every segment once here only to read codec ids; Merge opens them again for the
        // actual copy.
        var codecIds = Codecs(parseResult).ToList();
        var format = OutputFormat.FindBestFormat([..codecIds])?.Name;
        if (format is null)
        {
            throw new NotSupportedException($"Codecs '{string.Join(",", codecIds)}' unsupported by a container.");
        }

        _logger.LogInformation("Codecs '{codecs}' supported by {format}", string.Join(",", codecIds), format);

        // Merge() is entirely synchronous CPU/IO work (ffmpeg remux). Run it on a thread pool
        // thread so it never blocks the UI dispatcher and the progress reporter stays responsive.
        return await Task.Run(() => Merge(parseResult, (OutputFormat)format, progress, token)).ConfigureAwait(false);
    }

    /// <summary>
    /// Segments without a file location are skipped, but a located segment that cannot be opened
    /// throws instead of being ignored.
    /// </summary>
    private static IEnumerable<CodecId> Codecs(CalreroParseResult result)
    {
        foreach (var segment in result.ParsedSegments.Where(x => x.FileLocation is { }))
        {
            using var input = Open(segment.FileLocation!) ?? throw new InvalidOperationException("Failed to open segment file. Cannot proceed with merging.");
            foreach (var stream in input.Streams)
            {
                yield return stream.CodecParameters.CodecId;
            }
        }
    }

    /// <summary>
    /// Tries each candidate input format in turn and returns the first one that constructs without
    /// InvalidDataException, or null when every attempt fails. Distinct drops repeated candidates
    /// and OfType drops a null probe result. Guard throws when the file does not exist.
    /// </summary>
    private static FormatContext? Open(string filePath)
    {
        var sourceFile = new FileInfo(filePath);
        Guard.IsTrue(sourceFile.Exists);
        foreach (var format in new InputFormat?[]
            {
                InputFormat.Auto, InputFormat.Probe(filePath),
                InputFormat.H264, InputFormat.M4V, InputFormat.Mjpeg, InputFormat.Mpeg2, InputFormat.H263,
            }
            .Distinct()
            .OfType<InputFormat>())
        {
            try
            {
                return new FormatContext(format, sourceFile);
            }
            catch (InvalidDataException)
            {
            }
        }

        return default;
    }

    /// <summary>
    /// Writes into a new randomly named file in the folder of the first segment that has a
    /// location, or in the temp directory when there is none.
    /// </summary>
    private FileInfo Merge(CalreroParseResult result, OutputFormat format, IProgress<ProcessingProgress>? progress, CancellationToken token)
    {
        var start = result.StartTime;
        var target = new DirectoryInfo(result.ParsedSegments
                         .Select(segment => segment.FileLocation)
                         .Where(x => !string.IsNullOrWhiteSpace(x))
                         .Select(p => Path.GetDirectoryName(p))
                         .FirstOrDefault()
                     ?? _tempFileManager.GetTempDirectory())
            .NewRandomFile();

        using var context = new FormatContext(format, target);

        var progressReport = default(ProcessingProgress);

        // Packets of all segments are merged in PTS order by the priority queue below.
        var enumerators = result.ParsedSegments.Select(s => AddSegment(context, s, start, format.Name, _logger, token)).ToList();
        try
        {
            var write_i = context.WriteHeader().ThrowExceptionIfError();
            if (write_i < 0)
            {
                throw new InvalidOperationException($"Failed to write header of merged file. Error code {write_i}");
            }

            // Holds at most one pending packet per segment, prioritised by its PTS in a shared
            // time base. This makes the loop a k-way merge of already ordered per-segment
            // sequences.
            var queue = new PriorityQueue<(Packet Packet, int Segment), long>();

            for (int fileIndex = 0; fileIndex < enumerators.Count; fileIndex++)
            {
                ReadNext(enumerators, fileIndex, queue, context);
            }

            // A segment's next packet is read only after its previous packet has been written.
            // This matters because VariableRate disposes a yielded packet when its iterator is
            // advanced.
            while (queue.TryDequeue(out var x, out _))
            {
                token.ThrowIfCancellationRequested();

                var (packet, segmentIndex) = x;
                write_i = context.WriteInterleavedFrame(ref packet).ThrowExceptionIfError();
                progress?.Report(progressReport);
                ReadNext(enumerators, segmentIndex, queue, context);
            }

            write_i = context.WriteTrailer().ThrowExceptionIfError();
        }
        finally
        {
            // Disposing each enumerator also disposes the input context it owns, including when
            // writing fails or is cancelled.
            enumerators.ForEach(x => x.Dispose());
        }

        // Refresh makes the returned FileInfo reflect the file as written rather than its state
        // when the object was created.
        target.Refresh();
        return target;
    }

    /// <summary>
    /// Not an iterator, so output streams are added as soon as this is called. Input stream i maps
    /// to output stream streamOffset + i. Segments without a location or without streams yield an
    /// empty enumerator, and their unusable input is disposed.
    /// </summary>
    private static IEnumerator<Packet> AddSegment(FormatContext context, CalreroParsedSegment segment, DateTime? start, string format, ILogger logger, CancellationToken token)
    {
        if (segment.FileLocation is not { } path)
        {
            return Enumerable.Empty<Packet>().GetEnumerator();
        }

        var input = Open(path);
        if (input is not { Streams.Count: > 0 })
        {
            input?.Dispose();
            return Enumerable.Empty<Packet>().GetEnumerator();
        }

        var streamOffset = context.Streams.Count;
        AddStreams(context, input, segment);

        var packets = Packets(input, segment, start, format, i => context.Streams[streamOffset + i], logger, token)
            .Select(pkt =>
            {
                var inputStream = input.Streams[pkt.StreamIndex];
                var outputStream = context.Streams[pkt.StreamIndex + streamOffset];

                // Packets leave the retiming pipeline in input time base with input indexes, null
                // frames included, so all of them are converted to the output stream here. DTS and
                // byte position refer to the source file and are cleared.
                pkt.RescaleTS(inputStream.TimeBase, outputStream.TimeBase);
                pkt.Dts = Constants.NoPtsValue;
                pkt.Position = -1;
                pkt.StreamIndex += streamOffset;
                return pkt;
            });

        return new ContextEnumerator(input, packets);
    }

    /// <summary>
    /// Remembers per input stream where the next packet should start (PTS + duration). When a
    /// packet starts later, the gap may be filled with encoded null frames converted into the input
    /// time base.
    /// </summary>
    private static IEnumerable<Packet> Packets(FormatContext input, CalreroParsedSegment segment, DateTime? start, string format, Func<int, MediaStream> outputStream, ILogger logger, CancellationToken token)
    {
        var expectedPtsByStream = new Dictionary<int, long>();
        foreach (var packet in Packets(input, segment, start, logger, token))
        {
            token.ThrowIfCancellationRequested();

            var inputStream = input.Streams[packet.StreamIndex];
            var expectedPts = expectedPtsByStream.GetValueOrDefault(packet.StreamIndex);
            var gap = packet.Pts - expectedPts;

            if (gap > 0)
            {
                // First segment (expectedPts == 0) or AVI quirk: skip/fill the gap with null frames.
                if (expectedPts == 0 || IsAvi(format, inputStream, gap))
                {
                    var os = outputStream(packet.StreamIndex);
                    foreach (var frame in NullFrames(os, token))
                    {
                        var nullFrame = frame;
                        nullFrame.StreamIndex = packet.StreamIndex;
                        nullFrame.RescaleTS(os.TimeBase, inputStream.TimeBase);
                        nullFrame.Pts += expectedPts;

                        // Stops before a filler whose end would reach the real packet. For
                        // example, with a packet at 100, a filler at 80 with duration 40 ends at
                        // 120 and ends the fill.
                        if (nullFrame.Pts + GetDuration(nullFrame) >= packet.Pts)
                        {
                            break;
                        }

                        segment.HasAddedNullFrames = true;
                        yield return nullFrame;
                    }
                }
            }

            // Only real packets update the expectation; generated fillers never do.
            expectedPtsByStream[packet.StreamIndex] = packet.Pts + GetDuration(packet);
            yield return packet;
        }
    }

    /// <summary>
    /// Builds the segment's base timeline, then shifts each packet by the segment's start relative
    /// to the parse result start, converted into each stream's time base.
    /// </summary>
    private static IEnumerable<Packet> Packets(FormatContext input, CalreroParsedSegment segment, DateTime? start, ILogger logger, CancellationToken token)
    {
        // compute input to output stream time offset
        var offset = (segment.StartTime - start) is { } o && o <= TimeSpan.FromHours(1)
            ? o
            : TimeSpan.Zero;
        var offsets = input.Streams.Select(s => offset.ToLong(s.TimeBase)).ToArray();

        // This is an iterator, so GetSegmentFps runs only when enumeration begins, before the
        // chosen rate method reads any packet.
        IEnumerable<(CalreroParsedFrame? Frame, Packet Packet)> packets = 
            !ShouldUseVariableRate(segment, input, GetIsVariableRate()) ?
            ConstantRate(segment, input, GetSegmentFps(), logger, token) :
        VariableRate(segment, input, segment.EstimatedFrameRate ?? GetSegmentFps(), logger, token);

        foreach (var (frame, packet) in packets)
        {
            // Apply the input→output stream time offset (non-zero when the segment was not
            // the first one in the output, i.e. it starts mid-timeline).
            packet.Pts += offsets[packet.StreamIndex];

            // The frame PTS must match the packet PTS after the offset is applied so that
            // frame-level and packet-level timestamps agree.
            if (frame is not null) frame.Pts = packet.Pts;

            yield return packet;
        }

        // Prefers the parsed rate, then the first stream's average frame rate, for example
        // 30000/1001 ≈ 29.97. A 25/1 rate on a stream with no duration is treated as unreliable
        // and replaced by the mean duration of up to 100 positive packets. An average of 0.04 s
        // gives 25.0. The fallback is 25.
        double GetSegmentFps()
        {
            if (segment.FramesPerSecond is { } fps)
            {
                return fps;
            }

            if (input.Streams is [var inputStream, ..])
            {
                var (num, den) = inputStream.AverageFrameRate;
                var duration = inputStream.Duration;
                if (!(duration.TotalMilliseconds <= 0 && num == 25 && den == 1) && num != 0 && den != 0)
                {
                    return (double)num / den;
                }

                duration = inputStream.Duration;
                if (duration.TotalMilliseconds <= 0 && inputStream.AverageFrameRate.Den != 0 && Math.Abs(inputStream.AverageFrameRate.Num / inputStream.AverageFrameRate.Den - 25) < double.Epsilon)
                {
                    var dur = input.Packets(token)
                        .Where(pkt => pkt.StreamIndex == inputStream.Index)
                        .Take(100)
                        .Select(pkt => pkt.Duration.ToTimeSpan(input.Streams[pkt.StreamIndex].TimeBase))
                        .Where(ts => ts > TimeSpan.Zero)
                        .ToList();

                    // Sampling consumed packets from the same context, so it is rewound before the
                    // timing path reads from the start.
                    input.Seek(SeekOperation.Start(0), logger);

                    if (dur is { Count: > 0 })
                    {
                        var d = dur.Average(ts => ts.TotalSeconds);
                        return Math.Round(1.0 / d, 3);
                    }
                }
            }

            return 25;
        }

        // No timestamps, or a timestamp only on the first frame, means constant rate. A non-audio
        // segment without a parsed rate is variable. Otherwise the segment is variable only if
        // every adjacent pair of timestamped frames strictly increases.
        bool GetIsVariableRate()
        {
            var frames = segment.Frames;
            if (frames.Count == 0)
            {
                return false;
            }

            var first = frames[0].Timestamp;
            if (first is null || frames.Skip(1).All(x => x.Timestamp is null))
            {
                return false;
            }

            if (segment is { FramesPerSecond: null } and not { SegmentType: CalreroParsedSegmentType.Audio })
            {
                return true;
            }

            for (var i = 1; i < frames.Count; i++)
            {
                var current = frames[i];
                var previous = frames[i - 1];
                if (current.Timestamp.HasValue && previous.Timestamp.HasValue && current.Timestamp.Value <= previous.Timestamp.Value)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Adds one output stream per input stream and applies the segment's rotation when it is
    /// non-zero. InputTimeBase ends up holding the time base of the last stream.
    /// </summary>
    private static void AddStreams(FormatContext context, FormatContext input, CalreroParsedSegment segment)
    {
        foreach (var inputStream in input.Streams)
        {
            var outputStream = context.CopyStream(inputStream);
            if (segment.Rotation is { } rotation and not 0)
            {
                outputStream.Rotation = rotation;
            }

            segment.InputTimeBase = inputStream.TimeBase;
        }
    }

    /// <summary>
    /// Pairs each packet with the parsed frame at or just after its byte position and builds a
    /// running timestamp. Non-video packets with a positive duration advance it by that duration.
    /// Any other packet is given 1/fps, which is 40 ms at 25 fps.
    /// </summary>
    private static IEnumerable<(CalreroParsedFrame? Frame, Packet Packet)> ConstantRate(CalreroParsedSegment segment, FormatContext input, double fps, ILogger logger, CancellationToken token)
    {
        using var framesEnumerator = segment.Frames.GetEnumerator();

        var isMulawAudio = IsMulaw(segment, input);
        var hasConsecutiveTimestamps = segment.HasConsecutiveTimestamps();
        var startTime = (DateTime?)null;
        var missedDuration = TimeSpan.FromSeconds(1 / fps);
        var timestamp = TimeSpan.Zero;

        foreach (var packet in input.Packets(logger, token))
        {
            // Moves one frame per packet, then skips further frames whose byte position lies
            // before the packet, so the cursor never moves backwards.
            framesEnumerator.MoveNext();
            while (framesEnumerator.Current?.BytePosition is { } pos && pos < packet.Position - 1 && framesEnumerator.MoveNext())
            {
            }

            var currentFrame = framesEnumerator.Current;

            // The first frame timestamp seen becomes the zero point for timing-based adjustment.
            startTime ??= currentFrame?.Timestamp;
            timestamp = AdjustTimestampForConsecutiveFrames(hasConsecutiveTimestamps, isMulawAudio, currentFrame, startTime, timestamp);

            var currentStream = input.Streams[packet.StreamIndex];
            var packetTimeBase = (AVRational)currentStream.TimeBase;

            packet.Pts = timestamp.ToLong(packetTimeBase);
            if (packet is { Duration: > 0 } && !currentStream.IsVideo)
            {
                timestamp += packet.Duration.ToTimeSpan(packetTimeBase);
            }
            else
            {
                packet.Duration = missedDuration.ToLong(packetTimeBase);
                timestamp += missedDuration;
            }

            yield return (currentFrame, packet);
        }
    }

    /// <summary>
    /// Determines whether the segment is timed by the variable-rate path: its frame timestamps form a
    /// variable-rate timeline and it is not mu-law audio.
    /// </summary>
    /// <param name="segment">The segment whose type is examined.</param>
    /// <param name="input">The format context whose streams are checked for mu-law audio; not modified.</param>
    /// <param name="isVariableRate">Whether the frame timestamps represent a variable frame rate sequence.</param>
    /// <returns>true if the variable-rate path applies; otherwise, false.</returns>
    internal static bool ShouldUseVariableRate(CalreroParsedSegment segment, FormatContext input, bool isVariableRate) 
        => ShouldUseVariableRate(IsMulaw(segment, input), isVariableRate);

    internal static bool ShouldUseVariableRate(bool isMulawAudio, bool isVariableRate) => !isMulawAudio && isVariableRate;

    /// <summary>
    /// Lets the running timestamp jump forward to the frame's offset from startTime, but never
    /// back. For example, with start 10:00:00 and running time 1.5 s, a frame stamped 10:00:02
    /// gives 2 s, while one stamped 10:00:01 keeps 1.5 s.
    /// </summary>
    internal static TimeSpan AdjustTimestampForConsecutiveFrames(bool hasConsecutiveTimestamps, bool isMulawAudio, CalreroParsedFrame? currentFrame, DateTime? startTime, TimeSpan timestamp)
    {
        // Only apply timestamp adjustment for consecutive timestamps when NOT in mulaw audio mode
        if (hasConsecutiveTimestamps && !isMulawAudio)
        {
            // Use current timestamp from the timing code if available, otherwise fall back to incrementing
            var currentTimestampFromTiming = currentFrame?.Timestamp - startTime;
            if (currentTimestampFromTiming is { } ts && ts > timestamp)
            {
                timestamp = ts;
            }
        }

        return timestamp;
    }

    /// <summary>
    /// True only for audio segments that contain at least one PCM mu-law stream.
    /// </summary>
    private static bool IsMulaw(CalreroParsedSegment segment, FormatContext input)
    {
        return segment.SegmentType == CalreroParsedSegmentType.Audio && input.Streams.Any(s => (AVCodecID)s.CodecParameters.CodecId == AVCodecID.AV_CODEC_ID_PCM_MULAW);
    }

    /// <summary>
    /// Buffers consecutive packets that share their first frame's timestamp and releases them as a
    /// group when a frame with a different timestamp arrives, spreading them evenly over the
    /// group's span. Packets without a matched frame or known time are passed through with their
    /// demuxer PTS.
    /// </summary>
    private static IEnumerable<(CalreroParsedFrame? Frame, Packet Packet)> VariableRate(CalreroParsedSegment segment, FormatContext input, double estimatedFrameRate, ILogger logger, CancellationToken token)
    {
        using var framesEnumerator = (segment.Frames ?? new List<CalreroParsedFrame>()).GetEnumerator();
        DateTime? absoluteStart = null;
        DateTime? lastTimestamp = null;
        var group = new List<(CalreroParsedFrame? Frame, Packet Packet)>();
        foreach (var packet in input.Packets(logger, token))
        {
            if (!framesEnumerator.MoveNext())
            {
                // After the parsed frames run out, remaining packets join the open group under its
                // first frame. With no open group they pass through untimed.
                if (group.Count != 0)
                {
                    group.Add((group[0].Frame, packet.MoveRef()));
                    continue;
                }

                yield return (default, packet);
                continue;
            }

            absoluteStart ??= framesEnumerator.Current?.Timestamp;

            // advance the cursor while the current frame is before the current packet
            while (framesEnumerator.Current is { } current && current.BytePosition < packet.Position - 1 && framesEnumerator.MoveNext())
            {
            }

            var frame = framesEnumerator.Current;
            if (frame is not null)
            {
                lastTimestamp = frame.Timestamp ?? lastTimestamp;
            }

            if (frame is null || lastTimestamp is null)
            {
                yield return (default, packet);
                continue;
            }

            if (ShouldFlush(group, frame))
            {
                CalculateTiming(group, absoluteStart.Value, estimatedFrameRate, frame, out var groupStart, out var groupDuration, out var duration);
                for (var i = 0; i < group.Count; i++)
                {
                    var (groupFrame, groupPacket) = group[i];
                    using (groupPacket)
                    {
                        // A group starting at offset zero is laid out backwards from its end so it
                        // finishes at the next timestamp. For example, with 3 packets, a 1 s span
                        // and a 0.04 s step, the offsets are 0, 0.92 and 0.96 s. Later groups step
                        // forward: 0, 0.04, 0.08 s.
                        var offset = (i, groupStart.TotalSeconds) switch
                        {
                            (0, 0) => TimeSpan.Zero,
                            (_, 0) => groupDuration - (group.Count - i) * duration,
                            _ => TimeSpan.FromSeconds(i * duration.TotalSeconds),
                        };

                        SetPts(input, groupPacket, groupStart + offset, duration);
                        yield return (groupFrame, groupPacket);
                    }
                }

                group.Clear();
            }

            group.Add((frame, packet.MoveRef()));
        }

        // The last group has no following timestamp, so CalculateTiming falls back to count /
        // frameRate for its span.
        if (group.Count != 0)
        {
            CalculateTiming(group, absoluteStart.Value, estimatedFrameRate, null, out var start, out _, out var step);
            for (var i = 0; i < group.Count; i++)
            {
                var (groupFrame, groupPacket) = group[i];
                using (groupPacket)
                {
                    SetPts(input, groupPacket, start + TimeSpan.FromSeconds(i * step.TotalSeconds), step);
                    yield return (groupFrame, groupPacket);
                }
            }
        }
    }

    /// <summary>
    /// Computes the start, total duration and per-packet duration of a buffered group of packets.
    /// </summary>
    private static void CalculateTiming(
        IReadOnlyList<(CalreroParsedFrame? Frame, Packet Packet)> frames,
        DateTime absoluteStart,
        double frameRate,
        CalreroParsedFrame? nextStart,
        out TimeSpan groupStart,
        out TimeSpan groupDuration,
        out TimeSpan duration)
    {
        // The span is the time to the next group's timestamp when that is at most MotionGap;
        // otherwise it is count / frameRate. Spans under 1 s are divided by the packet count, and
        // longer ones by the larger of the count and the rounded rate. For example, 10 packets
        // over 1 s at 25 fps gives 0.04 s each, and 10 packets over 0.5 s gives 0.05 s.
        var start = frames[0].Frame!.Timestamp!.Value;
        groupDuration = (nextStart?.Timestamp - start) is { } t && t <= CalreroParserMixins.MotionGap
            ? t
            : TimeSpan.FromSeconds(frames.Count / frameRate);
        groupStart = start - absoluteStart;

        var d = groupDuration.TotalSeconds < 1 ? frames.Count : Math.Max(frames.Count, Math.Round(frameRate, 0));
        duration = TimeSpan.FromSeconds(groupDuration.TotalSeconds / d);
    }

    /// <summary>
    /// A frame with a null timestamp never starts a new group; it joins the current one.
    /// </summary>
    private static bool ShouldFlush(IReadOnlyList<(CalreroParsedFrame? Frame, Packet Packet)> frames, CalreroParsedFrame frame)
    {
        return frames.Count != 0 && frame.Timestamp is { } timestamp && timestamp != frames[0].Frame!.Timestamp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void SetPts(FormatContext context, Packet packet, TimeSpan pts, TimeSpan duration)
    {
        var stream = context.Streams[packet.StreamIndex];
        var tb = (AVRational)stream.TimeBase;
        packet.Duration = Math.Max(packet.Duration, duration.ToLong(tb));
        packet.Pts = pts.ToLong(tb);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void ReadNext(List<IEnumerator<Packet>> enumerators, int segmentIndex, PriorityQueue<(Packet Packet, int Segment), long> queue, FormatContext context)
    {
        var enumerator = enumerators[segmentIndex];
        if (!enumerator.MoveNext())
        {
            return;
        }

        var packet = enumerator.Current;
        var tb = context.Streams[packet.StreamIndex].TimeBase;
        var normalized = global::Norderio.Ffmpeg.native.avutil.C.av_rescale_q(packet.Pts, (AVRational)tb, (AVRational)Constants.DefaultTimeBase);
        queue.Enqueue((packet, segmentIndex), normalized);
    }

    /// <summary>
    /// Treats an unset duration as 0 so PTS arithmetic does not use the sentinel value.
    /// </summary>
    internal static long GetDuration(Packet packet) => packet.Duration != Constants.NoPtsValue ? packet.Duration : 0L;

    /// <summary>
    /// Encodes synthetic frames matching the output stream: one-frame-per-second colour video, or
    /// silence at the encoder's frame size. Packets are returned in the output time base with the
    /// output stream index. Other media types, or a stream with no encoder, yield nothing. The
    /// caller decides how many packets to take.
    /// </summary>
    internal static IEnumerable<Packet> NullFrames(MediaStream outputStream, CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        using var context = outputStream.CodecParameters switch
        {
            { CodecType: MediaType.Video } video => new FormatContext(new LibAVFilterInput(new ColorVideoInput(video)
            {
                Rate = new Rational { Num = 1, Den = 1 },
            })),
            { CodecType: MediaType.Audio } audio => new FormatContext(new LibAVFilterInput(new NullAudioInput(audio)
            {
                FrameSize = GetFrameSize(outputStream),
            })),
            _ => default
        };

        if (context is null)
        {
            yield break;
        }

        using var codecContext = CodecContext.Encoder(outputStream, NullLogger.Instance);
        if (codecContext is null)
        {
            yield break;
        }

        foreach (var packet in context
            .Decode(context.Streams[0], null)
            .Filter((BufferSinkFilter)outputStream, NullFilter.FromParameters(outputStream.CodecParameters))
            .RescaleTS(codecContext.TimeBase)
            .Encode(codecContext)
            .RescaleTS(codecContext.TimeBase, outputStream.TimeBase))
        {
            token.ThrowIfCancellationRequested();

            packet.StreamIndex = outputStream.Index;
            yield return packet;
        }
    }

    /// <summary>
    /// Returns 0 when no encoder can be created for the stream.
    /// </summary>
    internal static int GetFrameSize(MediaStream stream)
    {
        using var context = CodecContext.Encoder(stream, default);
        return context?.FrameSize ?? 0;
    }

    /// <summary>
    /// Applies only to "avi" output: audio gaps of any size are filled, while other streams are
    /// filled only when the gap exceeds one minute, for example 90 s.
    /// </summary>
    internal static bool IsAvi(string format, MediaStream inputStream, long gap)
    {
        return format == "avi" && (inputStream.CodecType == MediaType.Audio || gap.ToTimeSpan(inputStream.TimeBase) > TimeSpan.FromMinutes(1));
    }

    /// <summary>
    /// Packets enumerator that also guards and manages formatcontext
    /// </summary>
    private class ContextEnumerator : Disposable, IEnumerator<Packet>
    {
        public ContextEnumerator(FormatContext context, IEnumerable<Packet> packets)
        {
            Context = context;
            Packets = packets.GetEnumerator();
        }

        private FormatContext Context { get; }
        private IEnumerator<Packet> Packets { get; }
        public Packet Current => Packets.Current;
        object IEnumerator.Current => Current;
        public bool MoveNext() => Packets.MoveNext();
        public void Reset() => Packets.Reset();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Context.Dispose();
                Packets.Dispose();
            }
        }
    }
}
