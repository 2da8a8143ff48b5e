/*
 * Wraps a libavformat container for demuxing or muxing. For input, Alloc copies the demuxer
 * options into a fresh native context, avformat_open_input opens it, stream info is probed, and
 * streams without a duration get one from their DURATION metadata tag. For output,
 * avformat_alloc_output_context2 creates the context, which then writes to a file opened with
 * avio_open or to a custom I/O context built over a .NET Stream. Most members throw once the
 * context is disposed. Dispose(bool) releases the native context, any file it opened, and any
 * custom I/O context together with its GCHandle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Collections;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using static Norderio.Ffmpeg.Extensions.FfmeExtensions;
using static Norderio.Ffmpeg.Extensions.FfmpegMixins;
using static Norderio.Ffmpeg.native.avcodec.C;
using static Norderio.Ffmpeg.native.avformat.C;
using static Norderio.Ffmpeg.native.avutil.C;
using static Norderio.Ffmpeg.Constants;

namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Represents an FFmpeg input or output container handle wrapped by this library.
/// </summary>
/// <remarks>
/// Use this type to open media for demuxing or to create an output container for muxing.
/// Dispose the context when it is no longer needed.
/// </remarks>
public sealed unsafe partial class FormatContext : IDisposable, IFormatContext
{
    /// <summary>
    /// Set once by Dispose(bool) so a second dispose, or the finalizer after Dispose, does nothing;
    /// most members check it before touching Native.
    /// </summary>
    private bool Disposed { get; set; }
    /// <summary>
    /// Points at the libavformat context owned by this instance; it is cleared only when opening
    /// the input fails, so Dispose skips the native release.
    /// </summary>
    internal AVFormatContext* Native { get; }

    /// <summary>
    /// Matches a time such as 01:02:03.5 inside a stream's DURATION tag; the fraction takes 1 to 7
    /// digits, the precision of TimeSpan ticks.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reserved.")]
    [GeneratedRegex(@"(?<hours>\d{2}):(?<minutes>\d{2}):(?<seconds>\d{2})\.(?<fraction>\d{1,7})")]
    private static partial Regex DurationPattern();

/// <summary>
/// Builds a new wrapper over the context's pb pointer on every get, so it reflects whatever I/O
/// context is attached at that moment.
/// </summary>
public IOContext IOContext {
    get {
        ObjectDisposedException.ThrowIf(this.Disposed, this);
        return new IOContext(Native->pb);
    }
}
    public uint NumberOfStreams {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return Native->nb_streams;
        }
    }

    public uint NumberOfPrograms {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return Native->nb_programs;
        }
    }

    /// <summary>
    /// Wraps the native stream pointer array, bounded by the current nb_streams count.
    /// </summary>
    public StreamsInfo Streams {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return new StreamsInfo(Native->streams, (int)NumberOfStreams);
        }
    }

    public InputFormat InputFormat {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return new InputFormat(Native->iformat);
        }
    }

    public OutputFormat OutputFormat {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return new OutputFormat(Native->oformat);
        }
    }

    /// <summary>
    /// Prefers the demuxer name, then the muxer name, and returns an empty string when neither has
    /// a non-empty name.
    /// </summary>
    public string Format {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            if (InputFormat is { Name: { Length: >= 1 } ifName })
                return ifName;

            if (OutputFormat is { Name: { Length: >= 1 } ofName })
                return ofName;

            return string.Empty;
        }
    }
    public bool IsNetworkStream {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);

            var url = Native->url;

            if (url == null)
                return false;

            var curString = Marshal.PtrToStringUTF8((nint)Native->url);

            if (curString is not { Length: >= 1 })
                curString = string.Empty;

            if (curString.StartsWith("HTTPS://", StringComparison.OrdinalIgnoreCase) ||
                curString.StartsWith("HTTP://", StringComparison.OrdinalIgnoreCase) ||
                curString.StartsWith("RTMP://", StringComparison.OrdinalIgnoreCase) ||
                curString.StartsWith("RTSP://", StringComparison.OrdinalIgnoreCase) ||
                curString.StartsWith("SRT://", StringComparison.OrdinalIgnoreCase) ||
                curString.StartsWith("UDP://", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }
    }

    /// <summary>
    /// Negative native values are clamped to 0, so callers never see a negative bit rate.
    /// </summary>
    public long BitRate {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return Math.Max(0L, Native->bit_rate);
        }
    }

    public int ProbeScore {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return Native->probe_score;
        }
    }

    /// <summary>
    /// NoPtsValue marks an unknown start and maps to null; any other value is converted from the
    /// DefaultTimeBase units.
    /// </summary>
    public TimeSpan? StartTime {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return Native->start_time == NoPtsValue ? null : (Native->start_time).ToTimeSpan(DefaultTimeBase);
        }
    }

    /// <summary>
    /// Every constructor funnels through here. It attaches the custom I/O context, or null so that
    /// libavformat or avio_open supplies one later. It also relaxes strict standard compliance to
    /// -1 and always sets BitExact; CustomIO is added only when a caller-provided I/O context is
    /// given.
    /// </summary>
    private FormatContext(AVFormatContext* context, AVIOContext* ioContext = null) {
        Native = context;
        Native->pb = ioContext;
        Native->strict_std_compliance = -1;
        Native->flags |= (int)FormatContextOptions.BitExact;
        if (ioContext is not null)
            Native->flags |= (int)FormatContextOptions.CustomIO;
    }

    /// <summary>
    /// Creates the input context and copies each demuxer option into it before avformat_open_input
    /// runs, since several of these fields are read during opening and probing. A zero PacketSize
    /// or ProbeSize, or a zero MaxAnalyzeDuration, leaves the libavformat default in place.
    /// </summary>
    private static AVFormatContext* Alloc(DemuxerGlobalOptions options) {
        // The pointer is wrapped in a struct so the SetFlags local function can receive it by ref.
        AllocationState formatContext;
        formatContext.context = avformat_alloc_context();
        var context = formatContext.context;
        // The interrupt callback's opaque value is the context itself.
        context->interrupt_callback.opaque = context;
        context->seek2any = options.SeekToAny ? 1 : 0;

        if (options.EnableReducedBuffering)
            context->avio_flags |= 32768;

        if (options.PacketSize != 0)
            context->packet_size = Convert.ToUInt32(options.PacketSize);

        // Any nonzero probe size up to 32 is raised to 32, so a value of 10 becomes 32 while 5000
        // stays 5000.
        if (options.ProbeSize != 0)
            context->probesize = options.ProbeSize <= 32 ? 32 : options.ProbeSize;

        SetFlags(options.FlagDiscardCorrupt, FormatContextOptions.DiscardCorrupt, ref formatContext);
        SetFlags(options.FlagGeneratePts, FormatContextOptions.GeneratePts, ref formatContext);
        SetFlags(options.FlagEnableNoFillIn, FormatContextOptions.NoFillIn, ref formatContext);
        SetFlags(options.FlagSortDts, FormatContextOptions.SortDts, ref formatContext);

        // A positive duration is scaled by DefaultTimeBase.Den, so 2 seconds become 2 × Den units;
        // a negative duration stores 0.
        if (options.MaxAnalyzeDuration != TimeSpan.Zero)
            context->max_analyze_duration = !(options.MaxAnalyzeDuration <= TimeSpan.Zero) ? Convert.ToInt64(options.MaxAnalyzeDuration.TotalSeconds * DefaultTimeBase.Den) : 0L;

        SetFlags(options.FlagIgnoreIndex, FormatContextOptions.IgnoreIndex, ref formatContext);
        SetFlags(options.FlagIgnoreDts, FormatContextOptions.IgnoreDts, ref formatContext);
        SetFlags(options.FlagNoBuffer, FormatContextOptions.NoBuffer, ref formatContext);
        SetFlags(options.FlagEnableFastSeek, FormatContextOptions.FastSeek, ref formatContext);

        // The hex key is decoded into a zero-filled av_mallocz buffer owned by the native context,
        // with keylen set to the decoded byte count.
        if (!string.IsNullOrEmpty(options.CryptoKey)) {
            var bytes = HexToBytes(options.CryptoKey.Trim());
            var value = (byte*)av_mallocz((nuint)bytes.Length);
            context->key = value;
            Marshal.Copy(bytes, 0, new IntPtr(value), bytes.Length);
            context->keylen = bytes.Length;
        }

        if (!string.IsNullOrWhiteSpace(options.ProtocolWhitelist))
            context->protocol_whitelist = (sbyte*)BytePointerUTF8(options.ProtocolWhitelist);

        return formatContext.context;

        // Only ORs a flag in when the option is true; it never clears flags that are already set.
        static void SetFlags(bool value, FormatContextOptions flag, ref AllocationState formatContext) {
            if (!value) return;
            formatContext.context->flags |= (int)flag;
        }

        // Parses two hex digits per byte, so "0aFF" gives 0x0A, 0xFF. An odd length throws
        // ArgumentException, and a non-hex pair throws from byte.Parse.
        static byte[] HexToBytes(string hexString) {
            if (hexString.Length % 2 != 0)
                throw new ArgumentException("Hex string length must be even");

            byte[] bytes = new byte[hexString.Length / 2];
            for (var i = 0; i < bytes.Length; i++) {
                var hex = hexString.Substring(i * 2, 2);
                bytes[i] = byte.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return bytes;
        }
    }

    /// <summary>
    /// Allocates one byte more than the UTF-8 length with av_mallocz, so the copy is followed by a
    /// zero terminator as C strings need; the memory is av-allocated for native code to own.
    /// </summary>
    internal static byte* BytePointerUTF8(string source) {
        var bytes = Encoding.UTF8.GetBytes(source);
        var valuePtr = (byte*)av_mallocz((nuint)bytes.Length + 1);
        Marshal.Copy(bytes, 0, new IntPtr(valuePtr), bytes.Length);
        return valuePtr;
    }

    private FormatContext(InputFormat format, string url, DemuxerGlobalOptions options, AVIOContext* ioContext = null)
        : this(Alloc(options), ioContext) {
        // Private options go into an AVDictionary; avformat_open_input removes the entries it
        // recognises, so whatever remains afterward is reported as invalid.
        Dictionary dictionary = [.. options.PrivateOptions?.AsEnumerable() ?? []];

        try {
            var formatContext = Native;

            // avformat_open_input frees the context itself on failure, so Native is cleared before
            // Dispose to avoid releasing the same context a second time. It leaves a custom I/O
            // context to its caller, so that is released here with its stream registration.
            if (avformat_open_input(&formatContext, url, format.Native, dictionary.Native) is not 0) {
                Native = null;
                Dispose();
                if (ioContext is not null) {
                    var handle = GCHandle.FromIntPtr((nint)ioContext->opaque);
                    if (handle.Target is MediaOutput output)
                        output.Dispose();
                    handle.Free();
                    av_free(ioContext->buffer);
                    avio_context_free(&ioContext);
                }
                throw new InvalidDataException($"Could not open format {format.Name} for {url}");
            }

            // A probing failure is only traced, and the context stays usable with whatever stream
            // info was found.
            if (avformat_find_stream_info(formatContext, null) < 0)
                Trace.WriteLine("Could not find stream information");

            // Fills in durations only for streams whose DurationTs is zero or negative. For
            // example, "01:02:03.5" pads the fraction to 5000000 ticks and gives 1h 2m 3.5s. The
            // non-short-circuit & evaluates all four parses, and any failed parse leaves the
            // duration unset.
            foreach (var stream in Streams) {
                if (stream.DurationTs <= 0 && stream.Metadata.TryGetValue("DURATION", out var duration) &&
                    !string.IsNullOrWhiteSpace(duration)) {
                    var match = DurationPattern().Match(duration);

                    if (match is null || !match.Success)
                        continue;

                    if (int.TryParse(match.Groups["hours"].Value, CultureInfo.InvariantCulture, out var hours) &
                        int.TryParse(match.Groups["minutes"].Value, CultureInfo.InvariantCulture, out var minutes) &
                        int.TryParse(match.Groups["seconds"].Value, CultureInfo.InvariantCulture, out var seconds) &
                        int.TryParse(match.Groups["fraction"].Value.PadRight(7, '0'), out var fraction)) {
                        var ts = new TimeSpan(hours, minutes, seconds);
                        ts += TimeSpan.FromTicks(fraction);
                        stream.Duration = ts;
                    }
                }
            }

            // Clears the end-of-file marker on the I/O context after probing, so the first read
            // after opening does not report end of stream.
            var details = formatContext->pb;

            if (details is not null)
                details->eof_reached = 0;

            foreach (var item in dictionary)
                Trace.WriteLine($"Invalid key {item.Key} with value {item.Value} was found in Dictionary options.");
        }
        finally {
            dictionary.Dispose();
        }
    }

    /// <summary>
    /// A default InputFormat lets libavformat detect the container from the file itself.
    /// </summary>
    public FormatContext(FileInfo file, DemuxerGlobalOptions options = new())
        : this(default(InputFormat), file, options) { }

    public FormatContext(InputFormat format, FileInfo file, DemuxerGlobalOptions options = new())
        : this(format, file.FullName, options) { }

    public FormatContext(IInputSource input, DemuxerGlobalOptions options = new())
        : this(input.Format, input.Url, options) { }

    public FormatContext(Stream stream, bool keepOpen = false, DemuxerGlobalOptions options = new())
        : this(default(InputFormat), stream, keepOpen, options) { }

    /// <summary>
    /// The stream is wrapped in a custom AVIOContext and the URL is empty; keepOpen is passed on to
    /// MediaOutput.FromStream.
    /// </summary>
    public FormatContext(InputFormat format, Stream stream, bool keepOpen = false, DemuxerGlobalOptions options = new())
        : this(format, string.Empty, options, MediaOutput.FromStream(stream, keepOpen)) { }

    /// <summary>
    /// The context pointer stays null when avformat_alloc_output_context2 fails, because its return
    /// code is not checked here.
    /// </summary>
    private static AVFormatContext* Alloc(OutputFormat format, string? fileName = null) {
        AVFormatContext* formatContext = null;
        avformat_alloc_output_context2(&formatContext, null, format.Name, fileName);
        return formatContext;
    }

    public FormatContext(OutputFormat format, Stream stream, bool keepOpen = false)
        : this(Alloc(format), MediaOutput.FromStream(stream, keepOpen, true)) { }

    /// <summary>
    /// Creates an output context that writes to the file, opening it unless the muxer does its own
    /// file handling.
    /// </summary>
    public FormatContext(OutputFormat format, FileInfo file)
        : this(Alloc(format, file.FullName)) {
        // Muxers flagged AVFMT_NOFILE do their own I/O, so avio_open is called only for the
        // others; an open failure throws.
        if ((Native->oformat->flags & AVFmtFlags.AVFMT_NOFILE) == 0)
            avio_open(&Native->pb, file.FullName, (int)IOFlags.Write).ThrowExceptionIfError();
    }

    /// <summary>
    /// The finalizer passes false so the managed MediaOutput is not touched, while the native
    /// resources are still freed.
    /// </summary>
    ~FormatContext() => Dispose(false);

    /// <summary>
    /// Closes an input context, or frees an output context and the file it opened; a custom I/O
    /// context is freed with its stream registration.
    /// </summary>
    private void Dispose(bool disposing) {
        // The flag is set before any release, so a re-entrant or repeated call cannot free the
        // context twice.
        if (Disposed) return;
        Disposed = true;

        var context = Native;
        if (context is null) return;

        // pb and the custom-I/O bit are read first because avformat_close_input clears the context
        // pointer and may close pb.
        var pb = context->pb;
        var customIO = (context->flags & 128) != 0;

        if (context->iformat is not null) {
            avformat_close_input(&context);
        }
        else {
            // For output, the file from avio_open is closed here only when it is not custom I/O
            // and the muxer does not handle files itself.
            if (!customIO && pb is not null && (context->oformat->flags & AVFmtFlags.AVFMT_NOFILE) == 0)
                avio_close(pb);
            avformat_free_context(context);
        }

        // A custom I/O context is freed after the format context: the stream wrapper is disposed
        // only on an explicit Dispose, then the GCHandle, the buffer and the AVIOContext are
        // freed.
        if (customIO && pb is not null) {
            var handle = GCHandle.FromIntPtr((nint)pb->opaque);
            if (disposing && handle.Target is MediaOutput output)
                output.Dispose();
            handle.Free();
            av_free(pb->buffer);
            avio_context_free(&pb);
        }
    }

    /// <summary>
    /// The container duration, or null when it is unknown.
    /// </summary>
    public TimeSpan? Duration {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            // NoPtsValue means libavformat could not work out a duration.
            return Native->duration == NoPtsValue ? null : Native->duration.ToTimeSpan(DefaultTimeBase);
        }
    }

    public Dictionary Metadata {
        get {
            ObjectDisposedException.ThrowIf(Disposed, this);
            return new Dictionary(&Native->metadata);
        }
    }

    /// <summary>
    /// Adds an output stream with the input stream's codec parameters and time base, for remuxing
    /// without re-encoding.
    /// </summary>
    public MediaStream CopyStream(MediaStream input) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        var stream = new MediaStream(avformat_new_stream(Native, null));
        var parameters = stream.CodecParameters;
        avcodec_parameters_copy(parameters.Native, input.CodecParameters.Native).ThrowExceptionIfError();
        // The input container's tag may not fit the output container, so the muxer picks its own.
        parameters.CodecTag = 0;
        // Sets the stream's time base from the input; libavformat may still change it when the
        // header is written.
        stream.TimeBase = input.TimeBase;
        return stream;
    }

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Checks that the codec direction matches the container: decoders for input contexts and
    /// encoders for output contexts. A default codec is allowed for both.
    /// </summary>
    public MediaStream NewStream(Codec.Codec codec = default) {
        ObjectDisposedException.ThrowIf(Disposed, this);

        if (Native->iformat is not null) {
            Guard.IsTrue(codec == default || codec.IsDecoder);
        }

        if (Native->oformat is not null) {
            Guard.IsTrue(codec == default || codec.IsEncoder);
        }

        var stream = new MediaStream(avformat_new_stream(Native, codec.Native));
        // A temporary codec context supplies default parameters for the codec, copies them into
        // the new stream, and is disposed at the end of the call.
        using var parameters = new CodecContext(codec);
        parameters.CopyTo(stream.CodecParameters);
        return stream;
    }

    /// <summary>
    /// Options the muxer does not consume are left in the temporary dictionary and discarded. The
    /// libavformat result is returned rather than thrown, so callers must check it. Streams must be
    /// added before this call, and WriteTrailer must be called after the last packet.
    /// </summary>
    public int WriteHeader(Dictionary<string, string?>? options = null) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        using Dictionary dictionary = [.. options ?? []];
        return avformat_write_header(Native, dictionary.Native);
    }

    public int WriteTrailer() {
        ObjectDisposedException.ThrowIf(Disposed, this);
        return av_write_trailer(Native);
    }

    public void Seek(SeekOperation seek, ILogger logger) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        ArgumentNullException.ThrowIfNull(seek);

        if (seek.SeekType == default)
            return;

        if (seek.SeekType is SeekType.Start) {
            var mode = SeekFlags.Frame;
            long dts;

            if (Native->duration <= 0 && !(Streams[seek.StreamIndex].Duration > TimeSpan.Zero)) {
                mode = SeekFlags.Byte;
                dts = 0;
            }
            else {
                var streamInfo = Streams;
                var st = streamInfo[seek.StreamIndex];
                dts = st.StartTime;
            }

            // Allows any timestamp between long.MinValue and long.MaxValue. The target is byte 0
            // in byte mode when no duration is known, and otherwise the stream's start time in
            // frame mode.
            avformat_seek_file(Native, seek.StreamIndex, long.MinValue, dts, long.MaxValue, (int)mode);
            return;
        }

        // Pts and byte seeks go backward, to the nearest point at or before the target, and any
        // libavformat error is thrown.
        var seekFlags = SeekFlags.Backward | SeekFlags.Pts;
        long skipPosition;

        switch (seek.SeekType) {
            case SeekType.Pts:
                skipPosition = seek.GetPts();
                break;
            case SeekType.BytePosition:
                seekFlags |= SeekFlags.Byte;
                skipPosition = seek.GetBytePosition();
                break;
            case SeekType.Start:
            default:
                throw new InvalidOperationException();
        }

        av_seek_frame(Native, seek.StreamIndex, skipPosition, (int)seekFlags).ThrowExceptionIfError();
    }
    /// <summary>
    /// Reads the next packet into a newly allocated one that the caller disposes; error holds the
    /// av_read_frame result.
    /// </summary>
    public Packet ReadFrame(out int error) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        var packet = new Packet();
        // The packet is returned even when error is negative, so the caller must still dispose it.
        error = av_read_frame(Native, packet.Native);
        return packet;
    }

    public int WriteFrame(in Packet packet) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        // A default packet returns AVERROR(EINVAL) without calling into libavformat; otherwise the
        // raw result of av_write_frame is returned.
        return packet == default ? AVERROR(EINVAL) : av_write_frame(Native, packet.Native);
    }

    public int WriteInterleavedFrame(in Packet packet) {
        ObjectDisposedException.ThrowIf(Disposed, this);
        // Same as WriteFrame, but through av_interleaved_write_frame, which buffers and orders
        // packets across streams by timestamp.
        return packet == default ? AVERROR(EINVAL) : av_interleaved_write_frame(Native, packet.Native);
    }

    /// <summary>
    /// A null wanted or related stream becomes -1, which lets libavformat choose. The decoder it
    /// finds is discarded, and the stream index or a negative error code is returned. Unlike most
    /// members, it does not check for disposal.
    /// </summary>
    public int FindBest(MediaType mediaType, int? wanted = null, int? related = null) {
        native.avcodec.AVCodec* decoder = null;
        return av_find_best_stream(Native, (AVMediaType)mediaType, wanted ?? -1, related ?? -1, &decoder, 0);
    }

    /// <summary>
    /// Holds the native pointer so the SetFlags local function in Alloc can take it by ref.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct AllocationState {
        public AVFormatContext* context;
    }
}
