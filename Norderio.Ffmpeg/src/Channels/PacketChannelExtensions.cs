/*
 * Turns a sequence of demuxed packets into an asynchronous stream of frames, using one parser per
 * stream of the format context. The first Parse builds a parser for each stream and disposes of
 * them once enumeration ends. The second Parse feeds packets to the parsers on a background task,
 * while one producer per parser copies frames into a bounded channel that the caller reads. Frames
 * from different streams are interleaved in whatever order their producers write them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Parsing;
using Microsoft.Extensions.Logging;

namespace Norderio.Ffmpeg.Channels;

public static class PacketChannelExtensions
{
    public static async IAsyncEnumerable<FrameRef> Parse(this IEnumerable<Packet> packets,
                                                         IFormatContext formatContext,
                                                         ILogger logger,
                                                         [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        var parsers = formatContext.Streams.Select(stream =>
        {
            var codec = CodecContext.Decoder(stream, logger);

            // A parser context is preferred when ForCodec returns one; a decoder wrapper is the
            // fallback, and a stream with no decoder gets a null entry.
            if (codec is not null && ParserContext.ForCodec(codec, stream, logger) is { } pc)
            {
                return pc;
            }

            return codec is not null
                       ? new ParserDecoder(codec, stream) as IFrameParser
                       : null;
        }).ToList();

        try
        {
            await foreach (var item in packets.Parse(formatContext, parsers, token))
            {
                yield return item;
            }
        }
        finally
        {
            // This runs whether enumeration completes, throws or is abandoned early; null entries
            // are skipped.
            parsers.ForEach(p => p?.Dispose());
        }
    }

    public static async IAsyncEnumerable<FrameRef> Parse(this IEnumerable<Packet> packets,
                                                         IFormatContext formatContext,
                                                         IReadOnlyList<IFrameParser> parsers,
                                                         [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(formatContext);
        ArgumentNullException.ThrowIfNull(packets);

        // A capacity of ten makes producers wait once the single reader falls ten frames behind.
        var channel = System.Threading.Channels.Channel.CreateBounded<FrameRef>(new BoundedChannelOptions(10)
        {
            SingleReader = true
        });
        // This source is linked to the caller's token and is also cancelled in the finally block,
        // so packet pushing stops when either the caller cancels or the consumer stops reading.
        using var complete = CancellationTokenSource.CreateLinkedTokenSource(token);

        async Task PushPackets()
        {
            try
            {
                foreach (var packet in packets)
                {
                    if (complete.IsCancellationRequested)
                    {
                        break;
                    }

                    // StreamIndex indexes the parsers list directly, so the list must line up with
                    // the format context's streams.
                    var parser = parsers[packet.StreamIndex];

                    if (parser is null)
                    {
                        continue;
                    }

                    await parser.SendPacket(packet, token).ConfigureAwait(false);
                }
            }
            finally
            {
                foreach (var parser in parsers)
                {
                    if (parser is null)
                    {
                        continue;
                    }

                    // CancellationToken.None ensures every parser still receives its completion
                    // call after cancellation.
                    await parser.Complete(CancellationToken.None).ConfigureAwait(false);
                }
            }
        }

        async Task ProduceAsync(IFrameParser parser)
        {
            if (parser is null)
            {
                return;
            }

            var writer = channel.Writer;

            await foreach (var frame in parser.ReadAllAsync(token).ConfigureAwait(false))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A false result means the channel was completed, for example by the reader's
                // finally block, so this producer stops.
                if (!await writer.WaitToWriteAsync(token).ConfigureAwait(false))
                {
                    return;
                }

                await writer.WriteAsync(frame, token).ConfigureAwait(false);
            }
        }

        var push = Task.Run(PushPackets);
        // Null parsers finish at once; when all tasks end, the writer completes with any
        // aggregated exception, which the reader then observes.
        var tasks = Task.WhenAll([push, ..parsers.Select(ProduceAsync)])
                        .ContinueWith(t => channel.Writer.TryComplete(t.Exception), TaskScheduler.Default);

        try
        {
            await foreach (var item in channel.Reader.ReadAllAsync(token))
            {
                yield return item;
            }
        }
        finally
        {
            complete.Cancel();
            channel.Writer.TryComplete();
            // Waits for the push and producer work to finish before enumeration returns.
            await tasks.ConfigureAwait(false);
        }
    }
}
