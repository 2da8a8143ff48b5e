/*
 * Opens media files through IFfmpegService and exposes their frames and parsed packets. The
 * VideoFileInfo overloads decide which path to open and pass the metadata's effective codec as the
 * format. The stream-index overloads wrap the opened context in an FfmpegContext bound to one
 * stream. GetVideoFrames and ParseAsync then read from a context that LoadFile produced.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Parsing;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing.Remote;

public class ManagedFfmpegService(IFfmpegService ffmpegService, ILogger<ManagedFfmpegService> logger)
    : IManagedFfmpegService
{
    /// <summary>
    /// The constructor rejects a null service, and the null-forgiving uses below rely on that
    /// check.
    /// </summary>
    private readonly IFfmpegService? _FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));
    private ILogger<ManagedFfmpegService> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public IFormatContext? LoadFile(VideoFileInfo videoFileInfo)
    {
        if (videoFileInfo.SourceFilePath is null)
        {
            throw new ArgumentException($"{nameof(videoFileInfo)} must have valid SourceFilePath", nameof(videoFileInfo));
        }
        
        var sourceFile = videoFileInfo.SourceFilePath;
        // A missing source file falls back to OriginalFilePath when that is set; otherwise the
        // missing path is still passed on.
        if (!File.Exists(sourceFile))
        {
            if (videoFileInfo.OriginalFilePath is not null)
            {
                sourceFile = videoFileInfo.OriginalFilePath;
            }
        }
        return _FfmpegService!.LoadFile(sourceFile, videoFileInfo.Metadata.EffectiveCodec.GetValue());
    }

    public IFfmpegContext? LoadFile(VideoFileInfo videoFileInfo, int streamIndex)
    {
        if (videoFileInfo.SourceFilePath is null)
        {
            throw new ArgumentException($"{nameof(videoFileInfo)} must have valid SourceFilePath", nameof(videoFileInfo));
        }
        
        var sourceFile = videoFileInfo.SourceFilePath;
        
        if (!File.Exists(sourceFile))
        {
            if (videoFileInfo.OriginalFilePath is not null)
            {
                sourceFile = videoFileInfo.OriginalFilePath;
            }
        }

        var ctx = _FfmpegService!.LoadFile(sourceFile, videoFileInfo.Metadata.EffectiveCodec.GetValue());

        if (ctx is not null)
        {
            // The returned context owns the format context and disposes it along with itself.
            return new FfmpegContext(ctx, streamIndex);
        }

        return null;
    }

    public IFfmpegContext? LoadFile(string videoFilePath, string format, int streamIndex)
    {
        var result = _FfmpegService!.LoadFile(videoFilePath, format);
        if (result is not null)
        {
            return new FfmpegContext(result, streamIndex);
        }

        return null;
    }

    public IEnumerable<global::Norderio.Ffmpeg.Util.Frame> GetVideoFrames(
        IFormatContext? inputContext,
        SeekOperation? seekOperation)
    {
        // Only a concrete FormatContext, as produced by LoadFile, is accepted; other
        // IFormatContext implementations throw.
        if (inputContext is not FormatContext ctx)
        {
            throw new ArgumentException("Context is not from a call to LoadFile", nameof(inputContext));
        }

        // Decoded frames pass through ValidVideoFrames, so the result holds only the frames that
        // filter accepts.
        return _FfmpegService!
            .GetFrames(ctx, seekOperation, Logger)
            .ValidVideoFrames();
    }

    public IAsyncEnumerable<FrameRef> ParseAsync(IFfmpegContext context, CancellationToken token)
    {
        return ParseAsync(context, null, token);
    }

    public IAsyncEnumerable<FrameRef> ParseAsync(IFfmpegContext context, SeekOperation? seek, CancellationToken token)
    {
        var avFormatCtx = context.FileContext;
        if (avFormatCtx is not { })
        {
            return AsyncEnumerable.Empty<FrameRef>();
        }
        
        // Streams that are neither audio nor video are set to Discard.All, so their packets are
        // dropped. The setting stays on the context after this call returns.
        avFormatCtx.Streams.ForEach(stream =>
        {
            stream.Discard = stream.CodecParameters.CodecType is MediaType.Video or MediaType.Audio
                ? Discard.None
                : Discard.All;
        });

        // Packets read from the format context are parsed into FrameRef items, and both steps use
        // the same cancellation token.
        return avFormatCtx.Packets(seek, Logger, token)
            .Parse(avFormatCtx, Logger, token);
    }

    private sealed class FfmpegContext : IFfmpegContext
    {
        public FfmpegContext(IFormatContext formatContext, int streamIndex)
        {
            StreamIndex = streamIndex;
            FileContext = formatContext;
        }

        private MediaStream? _Stream;

        public MediaStream Stream
        {
            // The stream is looked up on first access and then cached. FileContext must be set,
            // and StreamIndex must be a valid index into Streams.
            get => _Stream ??= FileContext!.Streams[StreamIndex];
        }

        public IFormatContext? FileContext { get; private set; }

        public double StreamStartTimeOffset => Stream.StartTimeOffset;
        public int StreamIndex { get; }

        public long GetStartingPts() => Stream.StartTime;

        public Rational GetTimeBase() => Stream.TimeBase;

        /// <summary>
        /// Only for the msvideo1 codec are frames of unknown type treated as key frames.
        /// </summary>
        public bool TreatUnknownFramesAsKeyFrames()
        {
            if (Stream.CodecName == "msvideo1")
            {
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            FileContext?.Dispose();
        }
    }
}
