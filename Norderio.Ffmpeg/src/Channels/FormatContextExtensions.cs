using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Ffmpeg.Channels;

/// <summary>
///     Provides extension methods for the <see cref="IFormatContext" /> interface.
/// </summary>
public static class FormatContextExtensions
{
    /// <summary>
    ///     The FFmpeg end-of-file error code (AVERROR_EOF).
    /// </summary>
    private const int EndOfFile = -541478725;

    /// <summary>
    ///     Reads all streams in the context with the given token.
    /// </summary>
    /// <param name="formatContext">The decoder context.</param>
    /// <param name="token">The token.</param>
    /// <returns>
    ///     A sequence of <see cref="Packet" /> objects.
    /// </returns>
    public static IEnumerable<Packet> Packets(this IFormatContext formatContext, CancellationToken token) =>
        Packets(formatContext, null, NullLogger.Instance, token);

    /// <summary>
    ///     Reads all streams in the context with the given logger and token.
    /// </summary>
    /// <param name="formatContext">The decoder context.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="token">The token.</param>
    /// <returns>
    ///     A sequence of <see cref="Packet" /> objects.
    /// </returns>
    public static IEnumerable<Packet> Packets(this IFormatContext formatContext, ILogger logger, CancellationToken token) =>
        Packets(formatContext, null, logger, token);

    /// <summary>
    ///     Reads all streams in the context with the given seek operation, logger, and token.
    /// </summary>
    /// <param name="formatContext">The decoder context.</param>
    /// <param name="seek">The seek operation.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="token">The token.</param>
    /// <returns>
    ///     A sequence of <see cref="Packet" /> objects.
    /// </returns>
    public static IEnumerable<Packet> Packets(this IFormatContext formatContext, SeekOperation? seek, ILogger logger, CancellationToken token)
    {
        // Validated eagerly here because Read is an iterator and would defer the check until the
        // first MoveNext.
        ArgumentNullException.ThrowIfNull(formatContext, nameof(formatContext));
        return Read(formatContext, seek, logger, token);
    }

    /// <summary>
    ///     Enumerates all streams in the context with the given logger and token.
    /// </summary>
    /// <param name="format">The decoder.</param>
    /// <param name="seek">The seek operation.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="token">The token.</param>
    /// <returns>
    ///     A sequence of <see cref="Packet" /> objects.
    /// </returns>
    public static IEnumerable<Packet> Read(this IFormatContext format, SeekOperation? seek = null, ILogger logger = null, CancellationToken token = default)
    {
        // Seeking happens only when enumeration starts, because this is an iterator method; a null
        // seek reads from the current position.
        if (seek is not null)
        {
            format.Seek(seek, logger);
        }

        var streams = format.Streams;
        // Starting at zero enters the loop; the read result then decides whether it continues.
        int result = 0;

        while (result >= 0)
        {
            // Cancellation is checked once per packet read, so a blocking read is not interrupted
            // mid-call.
            token.ThrowIfCancellationRequested();

            using Packet packet = format.ReadFrame(out result);

            if (result is < 0)
            {
                // A negative result at the I/O end counts as a normal end even when it is not
                // AVERROR_EOF; any other negative code is treated as a failure.
                if (result == EndOfFile || format.IOContext.IsAtEnd)
                {
                    // End of stream or end of file, we're done.
                    break;
                }

                throw new InvalidOperationException($"Error reading from stream: {result}");
            }

            // Discarded streams are filtered here rather than by the demuxer, so every packet is
            // still read and its index must be valid for the stream list captured before the loop.
            var stream = streams[packet.StreamIndex];

            if (stream.Discard is Discard.All)
            {
                continue;
            }

            // The packet is disposed by its using declaration when enumeration resumes or stops,
            // so a consumer that needs it beyond the current iteration must copy or re-reference
            // it first.
            yield return packet;
        }
    }

    /// <summary>
    ///     Decodes the stream at the specified index.
    /// </summary>
    /// <param name="context">The decoder.</param>
    /// <param name="stream">The specified stream.</param>
    /// <param name="logger">An optional logger.</param>
    /// <returns>
    ///     A sequence of <see cref="IFrameSource" /> objects.
    /// </returns>
    public static IFrameSource Decode(this IFormatContext context, MediaStream stream, ILogger? logger = null) =>
        context.Decode(stream.Index, logger);

    /// <summary>
    ///     Decodes the stream at the given index.
    /// </summary>
    /// <param name="context">The decoder.</param>
    /// <param name="streamIndex">The index of the stream to decode.</param>
    /// <param name="logger">An optional logger.</param>
    /// <returns>
    ///     An <see cref="IFrameSource" /> over the decoded frames.
    /// </returns>
    public static IFrameSource Decode(this IFormatContext context, int streamIndex, ILogger? logger = null) =>
        new FrameEnumerable(context, streamIndex, logger ?? NullLogger.Instance);

    /// <summary>
    ///     Transcodes the input stream to the output stream.
    /// </summary>
    /// <param name="context">The decoder context.</param>
    /// <param name="input">The input source containing the stream to decode.</param>
    /// <param name="output">The output stream to write the encoded frames to.</param>
    /// <returns>A sequence of <see cref="Packet" /> objects.</returns>
    public static IEnumerable<Packet> Transcode(this IFormatContext context, MediaStream input, MediaStream output)
    {
        // Decoding, filtering and encoding are all lazy, so nothing is read from the context until
        // the result is enumerated; the filter is built from the output's codec parameters.
        foreach (var packet in FrameEncoding.Encode(
                     FrameEncoding.Filter(context.Decode(input), output, NullFilter.FromParameters(output.CodecParameters)),
                     output))
        {
            // Encoded packets carry no output index of their own, so each is tagged before being
            // yielded so a muxer can route it to the output stream.
            packet.StreamIndex = output.Index;
            yield return packet;
        }
    }
}
