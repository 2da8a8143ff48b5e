/*
 * Decodes one stream of a format context into frames and rotates them to match the stream's
 * rotation. GetEnumerator opens a decoder, wraps the lazy decode loop in a FrameSource carrying
 * the decoder's type and time base, and passes it through Filter with rotation filters.
 * ReadPackets keeps only this stream's packets and ends with an empty packet; FramesImpl sends
 * each one to the decoder and drains every available frame before reading the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;

namespace Norderio.Ffmpeg.Codec;

public class FrameEnumerable(IFormatContext formatContext, int streamIndex, ILogger logger)
    : IFrameSource
{
    private const int AVERROR_EOF = -1094995529;
    private const int AVERROR_EAGAIN = -11;

    private ILogger Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));
    private IFormatContext Context { get; } = formatContext ?? throw new ArgumentNullException(nameof(formatContext));
    /// <summary>
    /// A negative index throws here at construction.
    /// </summary>
    private int StreamIndex { get; } = streamIndex >= 0 ? streamIndex : throw new ArgumentOutOfRangeException(nameof(streamIndex));

    public Rational TimeBase => Context.Streams[StreamIndex].TimeBase;
    public MediaType Type => Context.Streams[StreamIndex].CodecParameters.CodecType;

    #region Implementation

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<Frame> GetEnumerator()
    {
        var stream = Context.Streams[StreamIndex];
        // Declared with using inside an iterator, so the decoder is disposed when enumeration ends
        // or the enumerator is disposed.
        using var decoder = CodecContext.Decoder(stream, Logger);
        if (decoder is null)
            yield break;

        foreach (var frame in Frames(decoder, Logger)
                     .Filter(stream, RotationFilters(stream.Rotation).ToArray()))
            yield return frame;
    }

    private FrameSource Frames(CodecContext decoder, ILogger logger)
    {
        return new FrameSource(FramesImpl(decoder, logger))
        {
            Type = decoder.CodecType,
            TimeBase = decoder.TimeBase
        };
    }

    private IEnumerable<Frame> FramesImpl(CodecContext decoder, ILogger logger)
    {
        using var packetReader = ReadPackets(Context, StreamIndex, logger).GetEnumerator();
        while (packetReader.MoveNext())
        {
            var packet = packetReader.Current;

            // Packet timestamps arrive in the stream's time base and are converted to the
            // decoder's before sending.
            packet.RescaleTS(Context.Streams[StreamIndex].TimeBase, decoder.TimeBase);
            var error = decoder.SendPacket(in packet);
            // EAGAIN means the decoder would not accept the packet until pending frames are read,
            // so it is remembered for resending after the drain.
            var resend = error == AVERROR_EAGAIN;

            // On EOF from SendPacket the packet is skipped without draining frames.
            if (error == AVERROR_EOF) continue;

            // Obtain all frames from the decoder.
            while (true)
            {
                // The frame is disposed when the iterator resumes, so consumers must finish with
                // it before requesting the next.
                using var frame = decoder.ReceiveFrame(out error);

                // Any negative code, including EAGAIN and EOF, ends this drain.
                if (error < 0)
                    break;

                yield return frame;
            }

            // If the packet was not consumed, submit it again
            if (resend)
                decoder.SendPacket(in packet);
        }
    }

    private static IEnumerable<Packet> ReadPackets(IFormatContext context, int streamIndex, ILogger logger)
    {
        using (var packetReader = context.Read(logger: logger).GetEnumerator())
        {
            while (packetReader.MoveNext())
            {
                var packet = packetReader.Current;

                // Check whether the packet belongs to this stream.
                if (packet.StreamIndex != streamIndex) continue;

                yield return packet;
            }
        }

        // Finish with an empty packet to flush the decoder.
        using var flush = Packet.Empty(streamIndex);
        // The empty packet follows all stream packets so the decoder releases its buffered frames.
        yield return flush;
    }

    #endregion

    #region Convenience

    internal static IEnumerable<FilterSpecBase> RotationFilters(double angle)
    {
        switch (angle)
        {
            case 0:
                return [];
            default:
                // Multiples of 90 use transposes: -180 gives two counterclockwise ones named
                // transpose1 and transpose2, 90 gives one clockwise. Other angles, such as 45,
                // fall through to a single rotate filter.
                if (angle % 90 == 0)
                    return Enumerable.Range(1, (int)Math.Abs(angle / 90)).Select(i => new TransposeFilter
                    {
                        Name = $"transpose{i}",
                        Direction = angle < 0 ? TransposeDirection.CounterClockwise : TransposeDirection.Clockwise
                    });

                return [
                    new RotateFilter
        {
            Name = "rotation",
            Angle = angle
        }
                ];
        }
    }

    #endregion
}
