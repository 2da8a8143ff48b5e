/*
 * Renders one audio stream of a media file into a single PNG image and returns it as a memory
 * stream. The source is opened and decoded, and the frames pass through an optional one-second
 * regrouping step and then the request's filters. The first resulting picture is encoded into a
 * temporary file, which is copied into memory and deleted.
 */
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Services.Ffmpeg;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Services.Ffmpeg;

public class AudioImageService(
    IFfmpegService ffmpegService,
    ITempFileManager tempFileManager,
    ILogger<AudioImageService> logger)
{
    private IFfmpegService FfmpegService { get; } = ffmpegService;

    private ITempFileManager TempFileManager { get; } = tempFileManager;

    private ILogger<AudioImageService> Logger { get; } = logger;

    public virtual async Task<Stream> GetAudioImageAsync(AudioVisualizationRequestBase request)
    {
        // LongRunning asks the default scheduler for a dedicated thread, so the long synchronous
        // decode does not occupy a thread-pool worker.
        return await Task.Factory.StartNew(
            () => GetAudioImageImpl(request),
            CancellationToken.None,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default).ConfigureAwait(false);
    }

    private MemoryStream GetAudioImageImpl(AudioVisualizationRequestBase request)
    {
        var (file, streamIndex) = request;
        var size = request.Size;
        var duration = request.Duration;
        var sourceFilePath = file.SourceFilePath ?? throw new ArgumentException($"{nameof(file)} must define {nameof(file.SourceFilePath)}", nameof(request));
        var format = string.IsNullOrWhiteSpace(file.DetectedFormat) ? null : InputFormat.Find(file.DetectedFormat)?.Name;
        using var input = this.FfmpegService.Load(new FileInputFormat(sourceFilePath, format));
        var audioStream = input?.Streams[streamIndex];
        using var decoder = audioStream is { } stream ? CodecContext.Decoder(stream, Logger) : null;
        // A missing input and a missing stream at StreamIndex both end up here as the same error.
        if (input is null || decoder is null)
        {
            throw new InvalidOperationException("Could not open the source file.");
        }

        var tempFile = new DirectoryInfo(this.TempFileManager.GetTempDirectory()).NewRandomFile();
        using (var output = new FormatContext(OutputFormat.Image, tempFile))
        {
            var videoStream = output.AddImageStream(size, Encoders.Png, PixelFormat.RGBA);
            try
            {
                output.WriteHeader();

                // All other streams are discarded and the input is rewound to the requested
                // stream's start before decoding begins.
                EnumerableMixins.ForEach(input.Streams.Where(ms => ms.Index != streamIndex), ms => ms.Discard = Discard.All);
                input.Seek(SeekOperation.Start(streamIndex), Logger);

                var filters = new List<FilterSpecBase>();
                var sourceStream = input.Streams[streamIndex];
                // With a positive duration and sample rate, frames are regrouped into chunks of
                // SampleRate samples, one second each (44100 samples at 44.1 kHz). The last chunk
                // is left unpadded.
                if (sourceStream.Duration.TotalSeconds > 0)
                {
                    var sampleRate = sourceStream.CodecParameters.SampleRate;
                    if (sampleRate > 0)
                    {
                        filters.Add(new ASetNumberSamples { Samples = sampleRate, Pad = false });
                    }
                }
                filters.AddRange(request.Filters);

                // Only the first picture the filter chain produces is encoded and written.
                EnumerableMixins.ForEach(input.Decode(streamIndex, Logger).TakeWhile(
                    frame =>
                    {
                        var pts = frame.GetPresentationTime();
                        // A frame passes when no limit is set, when it has no timestamp
                        // (long.MinValue), or when its time in the decoder's time base is below
                        // the limit. With a 10 s limit, the first frame at 10 s or later ends
                        // decoding.
                        return (duration is not { } d || pts is long.MinValue) || (pts.ToTimeSpan(decoder.TimeBase) < d);
                    })
                    .Filter((BufferSinkFilter)videoStream, filters.ToArray())
                    .Take(1)
                    .Encode(videoStream), pkt => output.WriteFrame(ref pkt));
            }
            finally
            {
                // The trailer is written even when decoding throws, so the image file is finished
                // before the context is disposed.
                output.WriteTrailer();
            }
        }

        var tempStream = new MemoryStream();
        using (var tempFileStream = tempFile.OpenRead())
        {
            tempFileStream.CopyTo(tempStream);
        }
        // The stream is rewound so the caller reads the picture from the start.
        tempStream.Position = 0;
        tempFile.Delete();
        return tempStream;
    }
}
