/*
 * Decodes one stream's packets through a codec context and turns each decoded frame into a
 * FrameRef record, which it writes to a single-reader, single-writer unbounded channel. SendPacket
 * feeds packets, retrying while the codec reports EAGAIN and pulling at most one frame per
 * attempt. Complete flushes the codec with an empty packet, drains it, then closes the channel.
 * Consumers use TryRead, or ReadAllAsync, which holds each frame until the next one arrives.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Parsing;

public sealed class ParserDecoder(CodecContext codec, MediaStream stream) : IDisposable, IFrameParser
{
    CodecContext _Codec = codec;
    MediaStream _Stream = stream;

    bool _Disposed;

    /// <summary>
    /// Starts at -1 so the first Interlocked.Increment yields picture number 0.
    /// </summary>
    int _PictureNumber = -1;

    readonly Channel<FrameRef> _FrameChannel = Channel.CreateUnbounded<FrameRef>(
        new UnboundedChannelOptions
        {
            SingleReader = true,
            SingleWriter = true
        });

    ~ParserDecoder() => Dispose(false);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    void Dispose(bool disposing)
    {
        if (_Disposed) return;

        // Only an explicit Dispose completes the channel with ObjectDisposedException, so waiting
        // readers fault; the finalizer path only sets the flag.
        if (disposing)
            _FrameChannel.Writer.TryComplete(new ObjectDisposedException(nameof(ParserDecoder)));

        _Disposed = true;
    }

    public async ValueTask Complete(CancellationToken token)
    {
        // An empty packet for this stream's index tells the codec to drain its buffered frames.
        using var packet = Packet.Empty(_Stream.Index);
        _Codec.SendPacket(packet);

        while (true)
        {
            var ret = await TryWrite(token).ConfigureAwait(false);

            // TryWrite returns the nonzero receive code once the codec has no more frames, which
            // ends the drain.
            if (ret != 0) break;
        }

        _FrameChannel.Writer.TryComplete();
    }

    public async ValueTask SendPacket(Packet packet, CancellationToken token)
    {
        while (true)
        {
            var ret = _Codec.SendPacket(in packet);

            // Taking a frame out before resending frees the codec, so a send that got EAGAIN can
            // succeed on the next pass.
            await TryWrite(token).ConfigureAwait(false);

            if (ret != Constants.EAGAIN) break;
        }
    }

    async ValueTask<int> TryWrite(CancellationToken token)
    {
        var avframe = _Codec.ReceiveFrame(out var ret);
        using var _ = avframe;

        if (ret != 0) return ret;

        // If the best-effort timestamp converts to 2.0 seconds and StartTimeOffset is 0.5,
        // AdjustedTimePosition is 1.5; with no timestamp, the raw NoPtsValue is kept.
        var frame = new FrameRef
        {
            AdjustedTimePosition = avframe.BestEffortTimestamp != Constants.NoPtsValue
                ? avframe.BestEffortTimestamp.ToTimeSpan(_Stream.TimeBase).TotalSeconds - _Stream.StartTimeOffset
                : avframe.BestEffortTimestamp,
            FrameType = avframe.PictureType,
            IsKeyFrame = avframe.IsKeyFrame,
            PacketDuration = avframe.Duration,
            PacketPosition = avframe.Position,
            PacketSize = avframe.PacketSize,
            PictureNumber = Interlocked.Increment(ref _PictureNumber),
            Pts = avframe.Pts != Constants.NoPtsValue
                ? avframe.Pts
                : avframe.BestEffortTimestamp,
            StreamIndex = _Stream.Index,
            Duration = avframe.Duration == Constants.NoPtsValue
                ? TimeSpan.Zero
                : avframe.Duration.ToTimeSpan(_Stream.TimeBase),
        };

        var writer = _FrameChannel.Writer;
        
        // Once the channel is completed, WaitToWriteAsync returns false, so the frame is dropped
        // but 0 is still returned.
        if (
            await writer
                .WaitToWriteAsync(token)
                .ConfigureAwait(false))
        {
            await writer.WriteAsync(frame, token).ConfigureAwait(false);
        }

        return 0;
    }

    public async IAsyncEnumerable<FrameRef> ReadAllAsync([EnumeratorCancellation] CancellationToken token)
    {
        await using var enumerator = _FrameChannel.Reader.ReadAllAsync(token).GetAsyncEnumerator();

        if (!await enumerator.MoveNextAsync().ConfigureAwait(false)) yield break;

        while (true)
        {
            var frame = enumerator.Current;
            var hasNext = await enumerator.MoveNextAsync().ConfigureAwait(false);

            // A frame gets its duration from the frame after it; the last frame is yielded
            // unchanged.
            if (hasNext)
                frame = frame.WithDuration(enumerator.Current, _Stream.TimeBase);

            yield return frame;

            if (!hasNext) yield break;
        }
    }

    public bool TryRead(out FrameRef frame)
        => _FrameChannel.Reader.TryRead(out frame);
}
