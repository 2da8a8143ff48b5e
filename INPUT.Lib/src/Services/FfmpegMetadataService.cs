/*
 * Computes an MD5 of one stream's decoded content and builds an FfmpegMetadata model from an
 * input's container and stream properties, using an in-process ffmpeg binding. GetStreamHash runs
 * the blocking hash work on a long-running task. That work opens the input, decodes only the
 * chosen stream, passes frames through the filters from GetFilterSpecs, drops blank frames,
 * re-encodes into an "md5" output held in memory and returns the digest text. GetMetadataAsync
 * runs GetMetadata on the thread pool, and ToRatioString formats the rational fields that
 * GetMetadata fills in.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.native.avutil;
using INPUT.Lib.Models;
using Microsoft.Extensions.Logging;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Services;

public partial class FfmpegMetadataService(IProcessManager processManager, IExternalTools tools, ISerializer serializer,
    IFfmpegService ffmpegService, ILogger<FfmpegMetadataService> logger) : IMetadataService
{
    /// <summary>
    /// Each primary-constructor argument is null-checked as its member is initialised, so a missing
    /// dependency throws at construction rather than on first use.
    /// </summary>
    private ILogger<FfmpegMetadataService> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));
    private readonly IProcessManager _ProcessManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
    private readonly IExternalTools _Tools = tools ?? throw new ArgumentNullException(nameof(tools));
    private readonly ISerializer _Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
    private readonly IFfmpegService _FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));

    /// <inheritdoc cref="IMetadataService.GetStreamHash" />
    public async Task<string> GetStreamHash(
        string file,
        int streamIndex,
        FileList.ForceInputCodec forceInputCodec,
        IProgress<ProcessingProgress> progress,
        CancellationToken token)
    {
        // LongRunning asks the scheduler for a dedicated thread because the decode-and-encode loop
        // blocks for the whole stream. The token passed here only stops a task that has not
        // started yet. Cancellation during the loop comes from the per-packet check.
        return await Task.Factory.StartNew(() => GetStreamHashImpl(file, streamIndex, forceInputCodec, progress, token),
            token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IMetadataService.GetStreamHash" />
    private string GetStreamHashImpl(
        string file,
        int streamIndex,
        FileList.ForceInputCodec forceInputCodec,
        IProgress<ProcessingProgress> progress,
        CancellationToken token)
    {
        // The default enum value means no format is forced, so null is passed as the input format.
        string? inputFormat = forceInputCodec == default ? null : forceInputCodec.GetValue();

        using IFormatContext? input = _FfmpegService.Load(new FileInputFormat(file, inputFormat));
        // A failed load leaves input null, and the null flows on to stream and decoder, so the
        // single check below covers all three.
        MediaStream? stream = input?.Streams[streamIndex];
        // The decoder is disposed in the outer finally, so it is released on the early returns as
        // well.
        CodecContext? decoder = stream is null ? null : CodecContext.Decoder(stream.Value, Logger);
        try
        {
            if (input is null || decoder is null)
            {
                Logger.LogError("Could not open input for stream hash.");
                return string.Empty;
            }

            // Set by the first packet written. If nothing decodes, or every frame is judged blank,
            // the method returns an empty string instead of a digest of no data.
            bool wroteFrame = false;

            using var memoryStream = new MemoryStream();
            // The md5 output format writes a text digest of the packets it receives into
            // memoryStream. That buffer is read only after this block ends, once the trailer has
            // been written and the output disposed.
            using (var output = new FormatContext((OutputFormat)"md5", memoryStream))
            {
                // Output stream 0 takes its parameters from the hashed stream, and the later
                // Filter and Encode calls both target it.
                _ = output.CopyStream(input.Streams[streamIndex]);
                try
                {
                    // The header must be written before any WriteFrame. The finally writes the
                    // matching trailer even when decoding or cancellation throws.
                    _ = output.WriteHeader();

                    // Every other stream is set to discard all packets, so only the chosen stream
                    // is decoded.
                    EnumerableMixins.ForEach(input.Streams.Where(ms => ms.Index != streamIndex), ms => ms.Discard = Discard.All);
                    // Seeking to the start makes the hash cover the stream from its beginning
                    // rather than from the current read position.
                    input.Seek(SeekOperation.Start(streamIndex), Logger);

                    // Holds whether the previous frame was blank; it is passed to the detection
                    // helpers and updated for each frame.
                    bool isNull = false;
                    // Built once and reported for each written packet. It always carries 0.5 for
                    // the file, so it signals activity rather than a real fraction.
                    ProcessingProgress progressUpdate = new(new Dictionary<FileSystemInfo, double?>
                    {
                        [new FileInfo(file)] = 0.5
                    });

                    // Frames flow through decode, then the type-specific filters, then the
                    // blank-frame check, then encode into output stream 0. Each resulting packet
                    // is handled by the lambda below.
                    EnumerableMixins.ForEach(input.Decode(streamIndex, Logger)
                        .Filter(output.Streams[0], GetFilterSpecs(decoder).ToArray())
                        .Where(frame =>
                        {
                            // Codec types other than video and audio never count as blank, so all
                            // their frames are kept.
                            bool isBlank = decoder.CodecType switch
                            {
                                MediaType.Video => BlackDetectFilter.IsBlackFrame(ref frame, isNull),
                                MediaType.Audio => SilenceDetectFilter.IsSilentFrame(ref frame, isNull),
                                _ => false,
                            };

                            // Stores this frame's blank status for the next call and keeps the
                            // frame only when it is not blank. For example, with frames blank,
                            // blank, content, the first two are dropped and the third is kept
                            // after being checked with isNull true.
                            return !(isNull = isBlank);
                        })
                        .Encode(output.Streams[0]), packet =>
                        {
                            // Cancellation is checked once per packet. The exception still passes
                            // through the finally blocks that write the trailer and dispose the
                            // decoder.
                            token.ThrowIfCancellationRequested();
                            wroteFrame = true;

                            // Both timestamps are cleared before each write, so source packet
                            // timing is not carried into the output.
                            packet.Dts = packet.Pts = Constants.NoPtsValue;
                            output.WriteFrame(ref packet);

                            progress?.Report(progressUpdate);
                        });
                }
                finally
                {
                    output.WriteTrailer();
                }
            }

            if (!wroteFrame)
            {
                Logger.LogError("Generating stream hash didn't find any frames.");
                return string.Empty;
            }

            // The md5 format writes "MD5=" followed by the hex digest and a newline. Removing the
            // prefix and trimming leaves only the digest.
            return Encoding.UTF8.GetString(memoryStream.ToArray()).Replace("MD5=", string.Empty, StringComparison.Ordinal)
                .Trim();
        }
        finally
        {
            decoder?.Dispose();
        }
    }

    /// <summary>
    /// Source-generated trace log used by both catch blocks in GetMetadata, with the exception
    /// attached and the URL and format as message values.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Trace, Message = "Could not load metadata for {input} with {format}.")]
    private partial void TraceCouldNotLoadMetadata(Exception exception, string input, string? format);

    /// <inheritdoc cref="IMetadataService.GetMetadataAsync" />
    public async Task<FfmpegMetadata> GetMetadataAsync(IInputSource inputSource)
    {
        // Probing through the native library is synchronous, so it is moved onto the thread pool.
        return await Task.Run(() => GetMetadata(inputSource)).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IMetadataService.GetMetadataAsync" />
    private unsafe FfmpegMetadata GetMetadata(IInputSource inputSource)
    {
        // Only ArgumentException and InvalidDataException become a null result. Any other
        // exception reaches the caller.
        try
        {
            using FormatContext formatContext = new(inputSource);
            // FileName is set only for file-backed sources and is left at its default otherwise.
            // StartTime is converted to decimal seconds.
            Models.Format format = new()
            {
                FileName = inputSource is IFileInputSource fileInputSource ? fileInputSource.File.FullName : default,
                NumberOfStreams = (int)formatContext.NumberOfStreams,
                NumberOfPrograms = (int)formatContext.NumberOfPrograms,
                FormatName = formatContext.Format,
                StartTime = (decimal?)formatContext.StartTime?.TotalSeconds,
                Duration = formatContext.Duration?.TotalSeconds,
                Size = formatContext.IOContext.Size,
                BitRate = formatContext.BitRate,
                ProbeScore = formatContext.ProbeScore,
                Tags = new TagCollection(formatContext.Metadata.AsReadOnly())
            };

            // LoadedWithCodec maps the source's format string back to ForceInputCodec, or stays at
            // its default when the source has no format.
            FfmpegMetadata metadata = new()
            {
                FfmpegUrl = inputSource.Url,
                Format = format,
                LoadedWithCodec = inputSource.Format is { } inputFormat ? inputFormat.GetEnumFromValue<FileList.ForceInputCodec>(true) : default,
                Streams = formatContext.Streams.Select(s =>
                    {
                        CodecParameters codecParams = s.CodecParameters;

                        // ChannelName starts null. CodecTag is lowercase hex padded to four
                        // digits, so 27 becomes "0x001b". CodecType is the native media-type name,
                        // Duration is rounded to six decimals, and HasBFrames is true for any
                        // nonzero video delay.
                        Stream stream = new()
                        {
                            Index = s.Index,
                            ChannelName = null,
                            CodecName = s.CodecName,
                            Profile = codecParams.ProfileName,
                            BitRate = s.CodecParameters.BitRate,
                            CodecTag = $"0x{s.CodecTag:x4}",
                            CodecTagString = s.CodecTagString,
                            CodecTimeBase = ToRatioString((AVRational)s.CodecTimeBase),
                            CodecType = Marshal.PtrToStringUTF8((nint)C.av_get_media_type_string((AVMediaType)s.CodecType)),
                            AverageFrameRate = ToRatioString((AVRational)s.AverageFrameRate),
                            RFrameRate = ToRatioString((AVRational)s.RealBaseFrameRate),
                            TimeBase = ToRatioString((AVRational)s.TimeBase),
                            StartPts = s.StartTime,
                            StartTime = (decimal)s.StartTimeOffset,
                            Duration = Math.Round(s.Duration.TotalSeconds, 6),
                            DurationTs = s.DurationTs,
                            HasBFrames = codecParams.VideoDelay != 0,
                            Level = codecParams.Level,
                            Channels = (short)codecParams.Layout.Channels,
                            // AV_DISPOSITION_DEFAULT is bit 0 of the stream's disposition flags.
                            Disposition = (s.Native->disposition & 1) != 0 ? Disposition.Default : Disposition.None
                        };

                        // A layout string is given only to audio streams whose channel order is
                        // specified; every other stream gets the default.
                        stream.ChannelLayout = s.CodecType == MediaType.Audio && codecParams.Layout.Order != ChannelOrder.Unspecified
                            ? codecParams.Layout.ToString()
                            : default;
                        // The bits per sample come from the native lookup by codec id, not from
                        // the stream's decoded parameters.
                        stream.BitsPerSample = Norderio.Ffmpeg.native.avcodec.C.av_get_bits_per_sample((Norderio.Ffmpeg.native.avcodec.AVCodecID)s.CodecId);
                        stream.SampleFormat = s.SampleFormatName;
                        stream.SampleRate = codecParams.SampleRate;
                        stream.SampleAspectRatio = ToRatioString((AVRational)s.SampleAspectRatio);
                        stream.DisplayAspectRatio = ToRatioString((AVRational)s.DisplayAspectRatio);
                        stream.Height = codecParams.Height;
                        stream.Width = codecParams.Width;
                        stream.PixelFormat = s.PixelFormatName;

                        // An unspecified value or an empty native name becomes "unknown", so
                        // ColorRange and ColorSpace are never left null.
                        var colorRange = Marshal.PtrToStringUTF8((nint)C.av_color_range_name((AVColorRange)codecParams.ColorRange));
                        stream.ColorRange = codecParams.ColorRange is ColorRange.Unspecified || string.IsNullOrEmpty(colorRange)
                            ? "unknown"
                            : colorRange;
                        var colorSpace = Marshal.PtrToStringUTF8((nint)C.av_color_space_name((AVColorSpace)codecParams.ColorSpace));
                        stream.ColorSpace = codecParams.ColorSpace is ColorSpace.Unspecified || string.IsNullOrEmpty(colorSpace)
                            ? "unknown"
                            : colorSpace;

                        stream.NumberOfFrames = s.NumberOfFrames;
                        stream.Tags = new TagCollection(s.Metadata.AsReadOnly());
                        return stream;
                    })
                    .ToList()
            };

            // Metadata that fails IsValid, or that has a video stream with no codec name, is
            // returned as null, just like a load that throws.
            return !metadata.IsValid() || metadata.Streams.Any(x => x.IsVideo && string.IsNullOrEmpty(x.CodecName))
                ? null
                : metadata;
        }
        catch (ArgumentException ex)
        {
            TraceCouldNotLoadMetadata(ex, inputSource.Url, inputSource.Format);
            return null;
        }
        catch (InvalidDataException ex)
        {
            TraceCouldNotLoadMetadata(ex, inputSource.Url, inputSource.Format);
            return null;
        }
    }

    /// <summary>
    /// Lazy iterator of filter specs, materialised with ToArray by the hash pipeline. Video gets a
    /// scaler kept at the decoder's own size, then black detection. Audio gets format conversion,
    /// then silence detection. Any other type yields nothing, so an empty filter array is passed.
    /// </summary>
    internal static IEnumerable<FilterSpecBase> GetFilterSpecs(CodecContext decoder)
    {
        switch (decoder.CodecType)
        {
            case MediaType.Video:
            {
                // Dimensions are formatted with the invariant culture so the filter arguments do
                // not depend on the current locale.
                yield return new ScaleFilter
                {
                    Name = "auto_scaler",
                    Width = decoder.Width.ToString(CultureInfo.InvariantCulture),
                    Height = decoder.Height.ToString(CultureInfo.InvariantCulture),
                    Algorithm = ScalingAlgorithm.FastBilinear
                };
                yield return new BlackDetectFilter
                {
                    Name = "detect_black",
                    Amount = 1,
                    Threshold = 0,
                    MinimumDuration = TimeSpan.Zero
                };

                break;
            }
            case MediaType.Audio:
                // Limits sample formats to u8, s16 or s32 and channel layouts to mono or stereo
                // ahead of silence detection.
                yield return new AFormatFilter
                {
                    SampleFormats = "u8|s16|s32",
                    ChannelLayouts = "mono|stereo"
                };
                yield return new SilenceDetectFilter();
                break;
        }
    }

    /// <summary>
    /// Returns null only when both parts are zero. {30000, 1001} gives "30000/1001", and "0/1" or
    /// "1/0" are still formatted.
    /// </summary>
    internal static string? ToRatioString(AVRational rational)
    {
        if (rational.num != 0 || rational.den != 0)
        {
            return $"{rational.num}/{rational.den}";
        }

        return null;
    }
}
