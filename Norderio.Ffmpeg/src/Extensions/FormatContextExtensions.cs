/*
 * Adds output streams to a FormatContext and remuxes one FormatContext into another. Each Add
 * method follows the same path: it creates the stream with NewStream, configures a temporary
 * CodecContext, opens it with avcodec_open2, and fills the stream's codec parameters from it. The
 * encoder context is disposed when the method returns, so only the copied parameters remain with
 * the stream. CopyTo mirrors every input stream, writes the header, rescales and writes each
 * packet, and then writes the trailer, in the order the muxer requires.
 */
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Util;
using Norderio.Ffmpeg.Channels;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using static Norderio.Ffmpeg.native.avcodec.C;

namespace Norderio.Ffmpeg.Extensions;

public static partial class FormatContextExtensions
{
    /// <summary>
    /// The H264 encoder takes the input's size, aspect ratio, pixel format and time base. It allows
    /// quantizers from 0 to 51 and sets QCompress to 0.
    /// </summary>
    public static unsafe MediaStream AddLosslessStream(this FormatContext context, MediaStream inputStream)
    {
        var outputStream = context.NewStream(Encoders.H264);
        var inputCodecParameters = inputStream.CodecParameters;
        outputStream.TimeBase = inputStream.TimeBase;
        var outputParams = outputStream.CodecParameters;
        using var encoderContext = new CodecContext(Encoders.H264);
        {
            encoderContext.TimeBase = outputStream.TimeBase;
            encoderContext.Width = inputCodecParameters.Width;
            encoderContext.Height = inputCodecParameters.Height;
            encoderContext.SampleAspectRatio = inputCodecParameters.SampleAspectRatio;
            encoderContext.PixelFormat = inputStream.PixelFormat;
            encoderContext.QCompress = 0;
            encoderContext.QMax = 51;
            encoderContext.QMin = 0;
            encoderContext.InitializeDefaults(Encoders.H264);
            // Guard throws on any non-zero result, so a failed open stops the method before any
            // parameters reach the stream.
            Guard.IsEqualTo(avcodec_open2(encoderContext.Native, Encoders.H264.Native, null), 0);

            //Required streams parameters to be copied 
            Guard.IsEqualTo(avcodec_parameters_from_context(outputParams.Native, encoderContext.Native), 0);
        }
        return outputStream;
    }

    public static unsafe MediaStream AddImageStream(
        this FormatContext output, 
        Size size,
        Codec.Codec codec = default, 
        PixelFormat? pixelFormat = default)
    {
        // A default Codec value selects the BMP encoder.
        codec = codec == default 
            ? Encoders.Bmp 
            : codec;
        var videoStream = output.NewStream(codec);
        var encoderParams = videoStream.CodecParameters;
        using var encoderContext = new CodecContext(codec);
        {
            var codecId = codec.Id;
            encoderParams.CodecId = codecId;
            encoderContext.Width = size.Width;
            encoderContext.Height = size.Height;
            // A null pixelFormat keeps whatever format the new encoder context already holds.
            encoderContext.PixelFormat = pixelFormat ?? encoderContext.PixelFormat;
            // The image stream uses a fixed 1/1 time base.
            encoderContext.TimeBase = new Util.Rational { Num = 1, Den = 1 };
            encoderContext.InitializeDefaults(codec);
            Guard.IsEqualTo(avcodec_open2(encoderContext.Native, codec.Native, null), 0);
            avcodec_parameters_from_context(videoStream.CodecParameters.Native, encoderContext.Native);
        }
        return videoStream;
    }

    public static unsafe MediaStream AddAudioStream(
        this FormatContext output, 
        Codec.Codec codec,
        int? sampleRate = default, 
        ChannelLayout? layout = default, 
        SampleFormat? sampleFormat = default)
    {
        var outputStream = output.NewStream(codec);
        var outputParams = outputStream.CodecParameters;
        using var encoderContext = new CodecContext(codec);
        {
            var codecId = codec.Id;
            outputParams.CodecId = codecId;
            encoderContext.SampleRate = sampleRate ?? encoderContext.SampleRate;
            // A null layout falls back to Mono. By contrast, a null sample rate or sample format
            // keeps the context's existing value.
            encoderContext.ChannelLayout = layout ?? ChannelLayout.Mono;
            encoderContext.SampleFormat = sampleFormat ?? encoderContext.SampleFormat;
            encoderContext.TimeBase = new Util.Rational { Num = 1, Den = 1 };
            encoderContext.InitializeDefaults(codec);
            Guard.IsEqualTo(avcodec_open2(encoderContext.Native, codec.Native, null), 0);
            Guard.IsEqualTo(avcodec_parameters_from_context(outputStream.CodecParameters.Native, encoderContext.Native), 0);
            return outputStream;
        }
    }

    public static async ValueTask CopyTo(this FormatContext context, FileInfo file, OutputFormat format, ILogger logger = default,
        CancellationToken cancellationToken = default)
    {
        Guard.IsNotNull(context);
        Guard.IsNotNull(file);
        // This creates or truncates the file and closes the handle at once, so the file exists
        // empty before the output context opens it.
        using (var fileStream = file.Create())
        {
        }
        // The output context is disposed once the copy finishes or throws.
        using var output = new FormatContext(format, file);
        await context.CopyTo(output, logger, cancellationToken).ConfigureAwait(false);
    }

    public static async ValueTask CopyTo(this FormatContext input, FormatContext output, ILogger logger = default,
        CancellationToken cancellationToken = default)
    {
        // Streams are added in input order, so a packet's StreamIndex refers to the same stream in
        // both contexts.
        foreach (var stream in input.Streams)
        {
            output.CopyStream(stream);
        }
        // A negative header result throws before any packet is read.
        if ((output.WriteHeader()) < 0)
        {
            throw new InvalidOperationException("Could not write the output header.");
        }
        foreach (var packet in input.Packets(logger, cancellationToken)!)
        {
            // The output streams keep their own time bases, which the muxer may have changed.
            packet.RescaleTS(input.Streams[packet.StreamIndex].TimeBase, output.Streams[packet.StreamIndex].TimeBase);
            // Interleaved writing lets the muxer order packets across streams by timestamp.
            output.WriteInterleavedFrame(packet);
            // Cancellation is checked only after a packet is written. After a break, control still
            // reaches WriteTrailer.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
        }
        // The trailer is written both after the last packet and after cancellation, so the output
        // is finalized either way.
        output.WriteTrailer();
    }
}
