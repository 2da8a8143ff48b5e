/*
 * Turns demuxed video packets into FrameRef records, using the native codec parser for frame
 * metadata and switching to a full decoder when parsing cannot give reliable results. SendPacket
 * parses each packet and holds the frames in _Pending until a key frame arrives or Complete is
 * called; they are then written to the channel ordered by Pts and picture number. Once the decoder
 * exists it takes every later packet, and pending frames are flushed first so they stay ahead of
 * decoded output. ReadAllAsync drains the channel, skips leading B frames, sets each frame's
 * duration from the frame after it and renumbers pictures from zero.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;
using static Norderio.Ffmpeg.native.avcodec.C;

namespace Norderio.Ffmpeg.Parsing;

public sealed partial class ParserContext : IDisposable, IFrameParser
{
    private bool _Disposed;
    /// <summary>
    /// Holds the structure of an unpaired field between calls to CheckIncomplete, and is UNKNOWN
    /// otherwise.
    /// </summary>
    private AVPictureStructure _LastPicStruct;
    /// <summary>
    /// Parsed frames waiting for the next key frame or for Complete; emptied by every FlushBuffer,
    /// even one that fails.
    /// </summary>
    private readonly List<FrameRef> _Pending = [];
    private readonly Channel<FrameRef> _FrameChannel =
        Channel.CreateUnbounded<FrameRef>(new UnboundedChannelOptions { SingleReader = true, SingleWriter = true });

    private ParserDecoder? _Decoder;
    private bool? _HasBFrames;
    /// <summary>
    /// Becomes true after the parser reports a key frame, and never goes back to false.
    /// </summary>
    private bool _HasParsedKeyFrame;

    /// <summary>
    /// Returns null for non-video codecs and for codecs with no native parser; only the second case
    /// is logged.
    /// </summary>
    public static unsafe ParserContext? ForCodec(CodecContext codec, MediaStream stream, ILogger logger)
    {
        if (codec.CodecType != MediaType.Video)
            return null;

        var parser = av_parser_init((int)codec.CodecId);
        if (parser is null)
        {
            logger.LogInformation("No parser available for codec {CodecId}", codec.CodecId);
            return null;
        }
        parser->flags |= 1;

        return new ParserContext(parser, codec, stream, logger);
    }

    private static double GetStartTimeOffset(MediaStream stream)
    {
        // Converts the stream start time to seconds, for example 45000 with a 1/90000 time base
        // gives 0.5; a missing start time counts as zero.
        if (stream.StartTime == Constants.NoPtsValue)
            return 0.0;

        var timebase = stream.TimeBase;
        return stream.StartTime.ToTimeSpan(timebase).TotalSeconds;
    }

    internal unsafe ParserContext(
        AVCodecParserContext* reference,
        CodecContext codec,
        MediaStream stream,
        ILogger logger
    )
    {
        Native = reference;
        Codec = codec;
        Stream = stream;
        // Only the logger is checked for null; the parser pointer and codec are stored as given.
        Logger =
            logger
            ?? throw new ArgumentNullException(nameof(logger));
    }

    ~ParserContext()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private unsafe AVCodecParserContext* Native { get; set; }
    private CodecContext Codec { get; }
    private MediaStream Stream { get; }
    private Microsoft.Extensions.Logging.ILogger Logger { get; }

    private bool HasBFrames
    {
        // Reads Codec.HasBFrames once and reuses that answer for the life of this object.
        get
        {
            if (_HasBFrames.HasValue)
                return _HasBFrames.Value;

            var result = Codec.HasBFrames;
            _HasBFrames = result;
            return result;
        }
    }

    public async IAsyncEnumerable<FrameRef> ReadAllAsync(
        [EnumeratorCancellation] CancellationToken token
    )
    {
        await using var enumerator = _FrameChannel.Reader.ReadAllAsync(token).GetAsyncEnumerator(token);

        // Drops leading B frames until a decoder exists or a key frame has been parsed; if the
        // channel ends during this, nothing is yielded.
        var skipping = true;
        while (skipping && await enumerator.MoveNextAsync().ConfigureAwait(false))
        {
            var frame = enumerator.Current;
            if (
                _Decoder is not null
                || frame.FrameType != PictureType.B
                || _HasParsedKeyFrame
            )
                skipping = false;
        }

        if (skipping)
            yield break;

        var hasNext = true;
        FrameRef? previous = null;
        while (hasNext)
        {
            var current = enumerator.Current;
            // Each frame is held back until the next one is read, so its duration can come from
            // the gap to the next frame; the last frame keeps the duration taken from its packet.
            hasNext = await enumerator.MoveNextAsync().ConfigureAwait(false);
            if (hasNext)
                current = current.WithDuration(enumerator.Current, Stream.TimeBase);

            // Parser picture numbers are replaced by a count that starts at 0 for the first frame
            // yielded.
            previous = current with
            {
                PictureNumber = previous.HasValue ? previous.Value.PictureNumber + 1 : 0
            };
            yield return previous.Value;
        }
    }

    private unsafe void Dispose(bool disposing)
    {
        if (_Disposed)
            return;

        // Marking disposal first makes a second call do nothing; the native parser is released
        // whether the call comes from Dispose or from the finalizer.
        _Disposed = true;

        if (disposing)
        {
            if (_Decoder is not null)
                _Decoder.Dispose();

            // Completing with an exception makes the pending read in ReadAllAsync fail instead of
            // ending quietly.
            _FrameChannel.Writer.TryComplete(new ObjectDisposedException(nameof(ParserContext)));
        }

        var p = Native;
        Native = null;
        if (p is not null)
            av_parser_close(p);
    }

    ///<inheritdoc />
    public async ValueTask SendPacket(Packet packet, CancellationToken token)
    {
        if (!SendPacketImpl(in packet, out var frame, out var shouldDecode) || shouldDecode)
        {
            // A rejected frame with no need to decode is dropped: an unpaired field, a negative
            // repeat count or a packet flagged Discard.
            if (!shouldDecode)
                return;

            // Pending parsed frames go out before any decoded frame so their output order is kept.
            await FlushBuffer(token).ConfigureAwait(false);
            var decoder = await Decoder(token).ConfigureAwait(false);
            await decoder.SendPacket(packet, token).ConfigureAwait(false);
            while (decoder.TryRead(out frame))
                await _FrameChannel.Writer.WriteAsync(frame).ConfigureAwait(false);
            return;
        }

        // A key frame starts a new group, so the frames held for the previous group are sorted and
        // written first.
        if (frame.IsKeyFrame)
            await FlushBuffer(token).ConfigureAwait(false);

        _Pending.Add(frame);
    }

    private unsafe bool SendPacketImpl(in Packet packet, out FrameRef frame, out bool shouldDecode)
    {
        frame = default;
        // Once a decoder exists every packet goes to it. A packet with no PTS in a stream with B
        // frames also needs decoding, because pending frames are ordered by Pts.
        shouldDecode = _Decoder is not null || (packet.Pts == Constants.NoPtsValue && HasBFrames);
        if (shouldDecode)
            return false;


        byte* data = default;
        int size;

        var p = Native;
        av_parser_parse2(p, Codec.Native, &data, &size, packet.DataPtr, packet.Size, packet.Pts, packet.Dts, packet.Position);

        // A key_frame of -1 means the parser could not tell whether this is a key frame, so the
        // packet is decoded instead.
        if (p->key_frame == -1)
        {
            shouldDecode = true;
            return false;
        }

        _HasParsedKeyFrame |= p->key_frame == 1;

        if (CheckIncomplete(Codec) || (p->repeat_pict < 0) || packet.Flags.HasFlag(PacketFlags.Discard))
            return false;

        var pts = ReadTS(packet);
        frame = new FrameRef
        {
            PictureNumber = p->output_picture_number,
            StreamIndex = packet.StreamIndex,
            PacketPosition = packet.Position,
            Pts = pts,
            PacketDuration = packet.Duration,
            PacketSize = packet.Size,
            FrameType = (PictureType)p->pict_type,
            IsKeyFrame = p->key_frame == 1,
            AdjustedTimePosition = pts != Constants.NoPtsValue
                ? pts.ToTimeSpan(Stream.TimeBase).TotalSeconds - Stream.StartTimeOffset
                : pts,
            Duration = packet.Duration == Constants.NoPtsValue
                ? TimeSpan.Zero
                : packet.Duration.ToTimeSpan(Stream.TimeBase)
        };
        return true;

        static long ReadTS(Packet p)
        {
            // Falls back to Dts when the packet has no Pts.
            var pts = p.Pts;
            if (pts != Constants.NoPtsValue)
                return pts;
            return p.Dts;
        }
    }

    /// <summary>
    /// The decoder is made on first need over the parser's own codec context, and kept for every
    /// later packet.
    /// </summary>
    private ValueTask<ParserDecoder> Decoder(CancellationToken token)
    {
        // Cancellation is checked before the decoder is created; the result is always already
        // completed.
        token.ThrowIfCancellationRequested();
        _Decoder ??= new ParserDecoder(Codec, Stream);
        return ValueTask.FromResult(_Decoder);
    }

    /// <summary>
    /// A field picture is incomplete until the other field of its pair has been parsed; the
    /// structure of an unpaired field is kept in _LastPicStruct.
    /// </summary>
    private unsafe bool CheckIncomplete(CodecContext codec)
    {
        var structure = Native->picture_structure;
        var isField = structure is AVPictureStructure.AV_PICTURE_STRUCTURE_TOP_FIELD or AVPictureStructure.AV_PICTURE_STRUCTURE_BOTTOM_FIELD;
        // Example: a top field after UNKNOWN is incomplete and is stored. A bottom field after it
        // completes the pair and resets to UNKNOWN, while a second top field stays incomplete.
        var incomplete = isField && (_LastPicStruct == AVPictureStructure.AV_PICTURE_STRUCTURE_UNKNOWN || _LastPicStruct == structure);
        _LastPicStruct = incomplete ? structure : AVPictureStructure.AV_PICTURE_STRUCTURE_UNKNOWN;
        return incomplete;
    }

    private async ValueTask FlushBuffer(CancellationToken token)
    {
        try
        {
            var writer = _FrameChannel.Writer;
            // OrderBy is stable, so frames with equal Pts and picture number keep their arrival
            // order.
            foreach (var fr in _Pending.OrderBy(x => x.Pts).ThenBy(x => x.PictureNumber))
            {
                // A completed writer stops the loop, and the frames not yet written are lost when
                // the buffer is cleared.
                if (!await writer.WaitToWriteAsync(token).ConfigureAwait(false))
                    break;

                await writer.WriteAsync(fr, token).ConfigureAwait(false);
            }
        }
        finally
        {
            _Pending.Clear();
        }
    }

    public async ValueTask Complete(CancellationToken token)
    {
        // Parsed frames are flushed before the decoder drains, which matches the order SendPacket
        // uses.
        await FlushBuffer(token).ConfigureAwait(false);
        var decoder = _Decoder;
        if (decoder is not null)
        {
            await decoder.Complete(token).ConfigureAwait(false);
            while (decoder.TryRead(out var frame))
                await _FrameChannel.Writer.WriteAsync(frame, token).ConfigureAwait(false);
        }

        // Completing without an exception lets ReadAllAsync finish normally after the last frame.
        _FrameChannel.Writer.TryComplete();
    }
}
