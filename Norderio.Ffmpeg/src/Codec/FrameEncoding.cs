/*
 * Extension methods that run frame sequences through an FFmpeg filter graph or encoder, converting
 * timestamps between time bases along the way. Filtering appends a flush frame, sends each frame
 * into a FilterGraph, drains its sink, and rescales the output back to the buffer source's time
 * base. Encoding follows the same send-then-drain pattern against a CodecContext through
 * PacketEnumerator, resending a frame while the encoder reports EAGAIN. All pipelines are lazy
 * iterators, so the graph and codec context stay alive until enumeration ends or the enumerator is
 * disposed.
 */
using System.Collections;

using CommunityToolkit.Diagnostics;

using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.native;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;

using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Ffmpeg.Codec;

public static class FrameEncoding
{
    public static IEnumerable<Frame> WithPixelFormat(this IEnumerable<Frame> frames, PixelFormat format)
    {
        // The null filter keeps the filter list non-empty; with an empty list the frames would
        // pass through untouched and the sink's pixel format would never apply.
        return Filter(frames, BufferSourceFilter.Video, BufferSinkFilter.Video with { PixelFormat = format }, NullFilter.Video);
    }

    public static IFrameSource RescaleTS(this IFrameSource frames, Rational to)
    {
        // Returns the same source when time bases already match, so no wrapper is built.
        if (EqualityComparer<Rational>.Default.Equals(frames.TimeBase, to))
        {
            return frames;
        }

        return new FrameSource(RescaleTS(frames, frames.TimeBase, to))
        {
            Type = frames.Type,
            TimeBase = to
        };
    }
    public static IEnumerable<Frame> RescaleTS(this IEnumerable<Frame> frames, Rational source, Rational destination)
    {
        int num = source.Num;
        int den = source.Den;
        int num2 = destination.Num;
        int den2 = destination.Den;
        // Components are compared rather than ratio values, so 1/30 against 2/60 still rescales.
        // Each frame is changed in place and the same object is yielded.
        if (num != num2 || den != den2)
        {
            return frames.Select(delegate (Frame x)
            {
                x.RescaleTS(source, destination);
                return x;
            });
        }

        return frames;
    }
    public static IFrameSource Filter(this IFrameSource frames, BufferSinkFilter sink, params FilterSpecBase[] filters)
    {
        // A source whose Type is null stays null, and the other overload then passes frames
        // through unchanged.
        BufferSourceFilter? obj = (BufferSourceFilter?)frames.Type;
        BufferSourceFilter? bufferSourceFilter = obj;
        if (bufferSourceFilter != null)
        {
            // The copy takes the source's own time base so the graph reads the incoming timestamps
            // in their actual units.
            bufferSourceFilter = bufferSourceFilter with { TimeBase = frames.TimeBase };
        }

        return frames.Filter(bufferSourceFilter!, sink, filters);
    }
    public static IFrameSource Filter(this IFrameSource frames, BufferSourceFilter source, BufferSinkFilter sink, params FilterSpecBase[] filters)
    {
        // Input frames are rescaled into the buffer source's time base, and the result reports
        // that time base because filtered frames are rescaled back into it.
        Rational paramTimeBase = ((source is not null) ? source!.TimeBase : frames.TimeBase);
        return new FrameSource(frames.RescaleTS(paramTimeBase).AsEnumerable().Filter(source!, sink, filters))
        {
            Type = frames.Type,
            TimeBase = paramTimeBase
        };
    }
    private static IEnumerable<Frame> Filter(this IEnumerable<Frame> frames, BufferSourceFilter bufferSource, BufferSinkFilter bufferSink, params FilterSpecBase[] filters)
    {
        // A missing endpoint or an empty filter list gives plain passthrough with no graph built.
        if (bufferSource == null || bufferSink == null || filters.Length == 0)
        {
            foreach (Frame frame in frames)
            {
                yield return frame;
            }

            yield break;
        }

        using FilterGraph filterGraph = new FilterGraph(bufferSource, bufferSink, filters);
        // The appended flush frame marks end of input, so the graph releases frames it is still
        // holding.
        foreach (Frame frame in frames.Concat(FrameEncoding.Flush))
        {
            filterGraph.SendFrame(frame, bufferSource);
            // A sent frame may yield none, one or several filtered frames: the sink is read until a
            // negative error says nothing more is ready (again) or the end of stream.
            int error;
            do
            {
                Frame item = filterGraph.GetFrame(out error);
                try
                {
                    if (error >= 0)
                    {
                        // Converts timestamps from the sink's time base to the buffer source's,
                        // matching the TimeBase reported by the public overload.
                        item.RescaleTS(filterGraph.TimeBase, bufferSource.TimeBase);
                        yield return item;
                    }
                }
                finally
                {
                    // This also runs when the consumer resumes, so a yielded frame is only valid
                    // until the next MoveNext; callers must copy what they keep.
                    item.Dispose();
                }
            }
            while (error >= 0);
        }
    }

    public static IEnumerable<Packet> Encode(this IFrameSource frames, MediaStream stream)
    {
        using CodecContext? codecContext = CodecContext.Encoder(stream, NullLogger.Instance, FormatFlags.None, Array.Empty<KeyValuePair<string, string>>());
        // As a lazy iterator, this throws only on the first MoveNext, not when Encode is called.
        if (codecContext == null)
        {
            throw new InvalidOperationException("No encoder available");
        }

        using IEnumerator<Packet> enumerator = Encode(RescaleTS(frames, frames.TimeBase, codecContext.TimeBase), codecContext).RescaleTS(codecContext.TimeBase, stream.TimeBase).GetEnumerator();
        while (enumerator.MoveNext())
        {
            yield return enumerator.Current;
        }
    }
    public static IEnumerable<Packet> Encode(this IFrameSource frames, CodecParameters parameters)
    {
        using CodecContext context = CreateEncodingContext(parameters);
        using IEnumerator<Packet> enumerator = Encode(RescaleTS(frames, context.TimeBase), context).GetEnumerator();
        while (enumerator.MoveNext())
        {
            yield return enumerator.Current;
        }
    }
    /// <summary>
    /// The caller owns the returned context. Time base is fixed at 1/30000 and GOP size at 10, and
    /// Guard throws unless avcodec_open2 returns 0.
    /// </summary>
    internal static unsafe CodecContext CreateEncodingContext(CodecParameters parameters)
    {
        Codec codec = Codec.Encoder(parameters.CodecId);
        CodecContext codecContext = new CodecContext(codec)
        {
            TimeBase = new Rational { Num = 1, Den = 30000 },
            SampleAspectRatio = parameters.SampleAspectRatio,
            Width = parameters.Width,
            Height = parameters.Height,
            GopSize = 10,
            PixelFormat = (PixelFormat)parameters.Format
        };
        codecContext.InitializeDefaults(codec);
        Guard.IsEqualTo(native.avcodec.C.avcodec_open2(codecContext.Native, codec.Native, null), 0, "avcodec_open2");
        return codecContext;
    }
    public static IEnumerable<Packet> Encode(this IEnumerable<Frame> frames, CodecContext context)
    {
        using PacketEnumerator enumerator = new PacketEnumerator(context);
        using IEnumerator<Frame> framesEnumerator = frames.Concat(FrameEncoding.Flush).GetEnumerator();
        Frame current;
        while (framesEnumerator.MoveNext())
        {
            current = framesEnumerator.Current;
            bool again;
            // When SendFrame reports EAGAIN, the encoder's input is full: pending packets are
            // drained, then the same frame is sent again.
            do
            {
                again = enumerator.SendFrame(current);
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
            while (again);
        }
    }

    /// <summary>
    /// A single default Frame sent after the real ones as the end-of-input marker.
    /// </summary>
    private static IEnumerable<Frame> Flush => new Frame[1];

    private sealed class PacketEnumerator : IEnumerator<Packet>, IEnumerator, IDisposable
    {
        private CodecContext context;
        private bool _Disposed;
        private Packet packet;
        public Packet Current
        {
            get
            {
                return this.packet;
            }
            // Disposes the previously held packet before taking the new one's reference, so at
            // most one packet is owned at a time.
            set
            {
                using (this.packet)
                {
                }

                this.packet = value.MoveRef();
            }
        }
        object? IEnumerator.Current => this.Current;

        public PacketEnumerator(CodecContext context)
        {
            this.context = context;
        }
        ~PacketEnumerator()
        {
            this.Dispose(false);
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (this._Disposed)
            {
                return;
            }

            // Releases the last packet still held as Current.
            using (this.Current)
            {
            }

            this._Disposed = true;
        }
        public bool MoveNext()
        {
            bool result;
            // The received packet's reference moves into Current, so disposing this empty shell is
            // harmless. On a negative error, such as EAGAIN or end of stream, Current keeps the
            // last packet.
            using (Packet packet = this.context.ReceivePacket(out var error))
            {
                if (error >= 0)
                {
                    this.Current = packet;
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
        public void Reset()
        {
        }

        public bool SendFrame(in Frame frame)
        {
            // True only for EAGAIN; success and any other return code give false.
            return this.context.SendFrame(frame) == Constants.EAGAIN;
        }
    }
}
