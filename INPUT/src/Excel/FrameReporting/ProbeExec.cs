/*
 * Reads every packet of an opened media container, decodes it and yields one ProbeDataRow per
 * decoded frame, with timestamps in seconds, a per-stream frame number and an MD5 of the frame
 * re-encoded through a null output context. Probe chains Read, Flush and Decode lazily, so nothing
 * is read until the caller enumerates the result. Flush adds one empty packet per kept stream
 * after the real packets so the decoders give up their buffered frames. FixupDurations runs
 * separately on the collected rows and recomputes each duration from the next timestamp in the
 * same stream.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace INPUT.Excel.FrameReporting;

static class ProbeExec
{
    /// <summary>
    /// Same sentinel as FFmpeg's AV_NOPTS_VALUE (INT64_MIN), marking a missing timestamp.
    /// </summary>
    public const long NoPtsValue = long.MinValue;

    public static IEnumerable<ProbeDataRow> Probe(this FormatContext context, ILogger logger, IProgress<int> progress, CancellationToken token)
    {
        // Streams without a codec are marked Discard.All, so Flush drops their packets and sends
        // them no drain packet.
        context.Streams.Where(x => x.CodecId is CodecId.None).ForEach(ms => ms.Discard = Discard.All);
        return context.Read(SeekOperation.Start(0), logger, token).Flush(context).Decode(context, logger, progress);
    }

    private static IEnumerable<Packet> Flush(this IEnumerable<Packet> packets, IFormatContext context)
    {
        foreach (Packet packet in packets)
        {
            if (context.Streams[packet.StreamIndex].Discard == Discard.All) continue;

            yield return packet;
        }

        // After the input ends, each kept stream gets one empty packet, which tells its decoder
        // that the stream has ended.
        foreach (MediaStream stream in context.Streams)
        {
            if (stream.Discard == Discard.All) continue;

            using Packet packet = Packet.Empty(stream.Index);
            yield return packet;
        }
    }

    private static IEnumerable<ProbeDataRow> Decode(this IEnumerable<Packet> packets, FormatContext context, ILogger logger, IProgress<int> progress)
    {
        using FormatContext hashContext = new((OutputFormat)"null", Stream.Null, false);
        // ToList forces NewStream to run for every input stream, in order, so
        // hashContext.Streams[i] lines up with context.Streams[i].
        context.Streams.Select(x =>
        {
            CodecParameters parameters = x.CodecParameters;
            MediaStream stream = hashContext.NewStream(default(Codec));
            if (parameters.CodecType is MediaType.Video or MediaType.Audio) parameters.CopyTo(stream.CodecParameters);
            return stream;
        }).ToList();
        // The header is written before HashUtil creates encoders from these streams.
        hashContext.WriteHeader();

        Dictionary<int, int> counts = context.Streams.ToDictionary(x => x.Index, x => 0);
        Dictionary<int, string> ratios = context.Streams.ToDictionary(x => x.Index, x => $"{x.SampleAspectRatio.Num}:{x.SampleAspectRatio.Den}");

        using DisposingDictionary<int, CodecContext> codecs = new();
        // The total byte size is the divisor for the progress percentage and is skipped when it is
        // not positive.
        long size = context.IOContext.Size;
        foreach (Packet item in packets)
        {
            Packet packet = item;
            MediaStream stream = context.Streams[packet.StreamIndex];
            // Each stream's decoder is created once, on its first packet; if none can be made, the
            // whole enumeration stops.
            CodecContext codec = codecs.GetOrAdd(stream.Index, a => CodecContext.Decoder(stream, logger));
            if (codec is null)
            {
                yield break;
            }

            // Timestamps are moved into the decoder time base, which the seconds conversion below
            // also uses.
            packet.RescaleTS(stream.TimeBase, codec.TimeBase);

            int error = codec.SendPacket(ref packet);
            // Invalid data ends the whole probe, not just this packet.
            if (error == global::Norderio.Ffmpeg.Constants.AVERROR_INVALIDDATA)
            {
                yield break;
            }
            // EAGAIN means we need to feed more packets, doesn't mean there's no more frame
            bool resend = error == global::Norderio.Ffmpeg.Constants.AVERROR(-11);
            while (true)
            {
                using Frame frame = codec.ReceiveFrame(out error);
                if (error < 0)
                {
                    if (resend)
                    {
                        codec.SendPacket(ref packet);
                    }

                    // A packet at byte 5,000 of a 20,000-byte input reports 25; the empty drain
                    // packets have size 0 and report nothing.
                    if (packet.Size > 0 && size > 0) progress?.Report((int)((packet.Position * 100) / size));

                    break;
                }

                ProbeDataRow row = stream.CodecParameters switch
                {
                    { CodecType: MediaType.Video } => ProbeDataRow.Video(frame) with { SampleAspectRatio = ratios[stream.Index] },
                    { CodecType: MediaType.Audio } => ProbeDataRow.Audio(frame),
                    _ => throw new NotImplementedException()
                };

                // Stream numbers are 1-based here, which is why FixupDurations keys time bases by
                // Index + 1.
                row.Stream = stream.Index + 1;
                // Post-increment numbers each stream's frames from 0.
                row.FrameNumber = counts[stream.Index]++;

                row.Hash = HashUtil(frame, hashContext.Streams[stream.Index]);

                ProbeDataRow r = row;
                // A missing timestamp converts to a null seconds value.
                row = row with
                {
                    PtsTime = r.Pts.ToTimeSpan(codec.TimeBase)?.TotalSeconds,
                    DtsTime = r.Dts.ToTimeSpan(codec.TimeBase)?.TotalSeconds,
                    BestEffortTime = r.BestEffort.ToTimeSpan(codec.TimeBase)?.TotalSeconds,
                    DurationTime = r.Duration.ToTimeSpan(codec.TimeBase)?.TotalSeconds
                };

                yield return row;
            }
        }
    }

    public static void FixupDurations(this List<ProbeDataRow> data, FormatContext context)
    {
        // DTS is used only when no row has a real PTS and no row is audio.
        bool ShouldUseDtsForDuration()
        {
            int count = default;
            bool result = true;
            while (result && count < data.Count)
            {
                ProbeDataRow row = data[count];
                long? pts = row.Pts;
                if (pts is not null && pts != NoPtsValue) result = false;
                if (row.Type == "audio") result = false;
                count++;
            }
            return result;
        }

        Dictionary<int, AVRational> timebases = [];
        foreach (MediaStream stream in context.Streams) timebases[stream.Index + 1] = stream.TimeBase;

        bool useDts = ShouldUseDtsForDuration();
        Dictionary<int, long?> cache = [];
        // Walking backwards leaves the next timestamp of the same stream in the cache; PTS 3000
        // followed by 6000 gives a duration of 3000. The last row of each stream keeps its decoded
        // duration.
        for (int i = data.Count - 1; i >= 0; i--)
        {
            ProbeDataRow row = data[i];
            long? ts = (useDts ? row.Dts : row.Pts);

            if (ts is not null && cache.TryGetValue(row.Stream, out long? prevTs) && prevTs is not null)
            {
                long duration = prevTs.Value - ts.Value;
                data[i] = row = row with { Duration = duration };

                if (timebases.TryGetValue(row.Stream, out AVRational timebase))
                {
                    // Seconds are computed with the container stream's time base.
                    data[i] = row with { DurationTime = duration.ToTimeSpan(timebase).TotalSeconds };
                }
            }

            cache[row.Stream] = ts;
        }
    }

    /// <summary>
    /// Each frame gets a fresh encoder, is sent with a null flush frame, and the MD5 of the first
    /// packet received is returned as hex; null if no encoder can be made.
    /// </summary>
    internal static string HashUtil(Frame frame, MediaStream stream)
    {
        using CodecContext? encoder = CodecContext.Encoder(stream);
        if (encoder is null) return null!;
        encoder.SendFrame(ref frame);
        Frame flush = default;
        encoder.SendFrame(ref flush);
        int error = default;
        using Packet packet = encoder.ReceivePacket(out error);
        return System.Security.Cryptography.MD5.HashData(packet.Data).ToHexString(true);
    }
}
