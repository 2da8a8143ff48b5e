/*
 * Produces the video pieces of a project map export. RenderOutStreamClipAsync decodes a camera's
 * source video from its clip start to its clip end and writes each frame onto a black canvas the
 * size of the player, as that player lays it out. CombineSubclipAndMapVideo reads the map render
 * and the video subclip named in the message in lockstep and joins each pair side by side. It can
 * draw animated annotations and blend a static BGRA overlay onto the joined frames. MuxAudioAsync
 * runs the external FFmpeg tool to add audio, and ResizeToMatch makes decoded images match the
 * target frame size for the map video writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Ffmpeg.Swscale;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using INPUT.Ffmpeg;
using INPUT.Lib.FileList;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using INPUT.ViewModels.Nodes;
using OpenCvSharp;
using Norderio.Investigate.Player.Common;

namespace INPUT.Imaging;

public partial class ProjectMapClipService : IProjectMapClipService
{
    /// <summary>
    /// These services are set only by the constructor; _timeZoneProvider is also used when GPS
    /// positions are looked up for the map video render.
    /// </summary>
    private ITempFileManager _tempFileManager;
    private IManagedFfmpegService _ffmpegService;
    private ITimeZoneProvider _timeZoneProvider;
    private IProcessManager _processManager;
    private IExternalTools _externalTools;

    /// <summary>
    /// Source frames smaller than this on either axis get upscaled via FillLayout so the clipped
    /// output doesn't letterbox/pillarbox inside a larger canvas.
    /// </summary>
    private const int LowResFillThresholdWidth = 320;
    /// <summary>
    /// A stream below either threshold uses the fill layout, so a 640x200 source qualifies because
    /// 200 &lt; 240, even though its width passes.
    /// </summary>
    private const int LowResFillThresholdHeight = 240;

    public ProjectMapClipService(
        ITempFileManager tempFileManager,
        IManagedFfmpegService ffmpegService,
        ITimeZoneProvider timeZoneProvider,
        IProcessManager processManager,
        IExternalTools externalTools)
    {
        _tempFileManager = tempFileManager;
        _ffmpegService = ffmpegService;
        _timeZoneProvider = timeZoneProvider;
        _processManager = processManager;
        _externalTools = externalTools;
    }

    /// <summary>
    /// Writes one canvas-sized frame per decoded frame whose index-aligned position lies between
    /// ClipStartFrame and ClipEndFrame, and returns the new temp file.
    /// </summary>
    public async Task<FileInfo> RenderOutStreamClipAsync(
        global::Windows.Foundation.Size playerSize,
        double toolbarHeight,
        global::Windows.Foundation.Rect zoomViewport,
        VideoFileInfo videoFileInfo,
        CameraViewModel camera,
        CancellationToken token)
    {
        var clipStartFrame = camera.ClipStartFrame;
        var clipEndFrame = camera.ClipEndFrame;
        if (clipStartFrame == null || clipEndFrame == null)
        {
            throw new ArgumentException("Camera must have both ClipStartFrame and ClipEndFrame set");
        }

        StreamInputNode? firstStream = camera.FirstStream;
        if (firstStream == null)
        {
            throw new ArgumentException("RecordWie node's camera must have a stream input attached", nameof(camera));
        }

        // Hands control back to the caller before the file loading and decoding begin.
        await Task.Yield();

        var canvasSize = new OpenCvSharp.Size(playerSize.Width, playerSize.Height);

        var outputFile = new FileInfo(PathHelper.GetNextAvailableFilePath(
            _tempFileManager.GetTempDirectory(), "clip.mp4"));

        // LoadFile runs on the thread pool, and a null result becomes a MediaContainerException
        // instead of failing later at the first stream access.
        using var format = await Task.Run(() => _ffmpegService.LoadFile(videoFileInfo)).ConfigureAwait(false)
            ?? throw new MediaContainerException("Could not open video file: " + videoFileInfo.SourceFilePath);

        // Falls back to 30 fps when the stream has no frame rate estimate.
        var outputFps = firstStream.Stream.EstimatedFramesPerSecond ?? 30.0;
        // The layout area is the canvas minus the toolbar strip: an 800x600 player with a 40px
        // toolbar gives an 800x560 area. Only the non-fill branch takes the zoom viewport into
        // account.
        var layout = firstStream.Stream.Width < LowResFillThresholdWidth ||
                   firstStream.Stream.Height < LowResFillThresholdHeight
            ? VideoLayoutCalculator.CalculateFillLayout(
                firstStream.Stream.Width, firstStream.Stream.Height,
                canvasSize.Width, canvasSize.Height - (int)toolbarHeight)
            : VideoLayoutCalculator.CalculateLayout(
                firstStream.Stream.Width, firstStream.Stream.Height,
                canvasSize.Width, canvasSize.Height - (int)toolbarHeight,
                zoomViewport.Width, zoomViewport.Height,
                zoomViewport.X, zoomViewport.Y);

        // Shifts the destination down by the toolbar height, so a rect at (0,0) with size 800x560
        // becomes (0,40) with the same size, leaving the top strip black.
        var contentOffset = layout.DestinationRect.Add(new OpenCvSharp.Point(0, (int)toolbarHeight));

        using var scaler = new SwsContextCache();

        using var writer = new VideoWriter(
            outputFile.FullName, FourCC.MP4V, outputFps, canvasSize, isColor: true);

        var videoDecoder = videoFileInfo;
        // Seeks using the clip start frame and the time base of that frame's stream. Frames before
        // the start can still arrive and are skipped below.
        var seek = videoDecoder.SeekFrame(clipStartFrame, format.Streams[clipStartFrame.StreamIndex].TimeBase);

        using var resized = new Mat();
        await foreach (var frame in _ffmpegService.GetVideoFrames(format, seek)
                           .ValidVideoFrames()
                           .WithPixelFormat(Norderio.Ffmpeg.Util.PixelFormat.BGR24)
                           .ToAsyncEnumerable()
                           .WithCancellation(token))
        {
            var frameWrapper = new Frame(frame, format.Streams[clipStartFrame.StreamIndex]);
            // Maps the decoded frame to its nearest indexed frame so that comparisons use the same
            // frame identities as the clip bounds. Without an index, the decoded frame is compared
            // as it is.
            var gpsAlignedFrame = videoDecoder.Index?.GetNearestFrame(frameWrapper) ?? frameWrapper;

            // Only frames inside the camera's configured clip range are written.
            if (gpsAlignedFrame < clipStartFrame) continue;
            // Decoding stops at the first frame past the end instead of reading the rest of the
            // file.
            if (gpsAlignedFrame > clipEndFrame) break;

            using var mat = scaler.ToMat(frame);

            // A new black canvas for each frame keeps everything outside the content slot and the
            // toolbar strip black.
            using var canvas = new Mat(canvasSize, mat.Type(), Scalar.Black);
            // The frame is resized to the layout size and then cropped to SourceRect, which is how
            // the zoom is applied. The crop is copied into the slot, which needs SourceRect and
            // DestinationRect to be the same size.
            Cv2.Resize(mat, resized, layout.ResizedSize, 0, 0, InterpolationFlags.Linear);
            using (var sourceSlice = resized[layout.SourceRect])
            using (var canvasSlot = canvas[contentOffset])
            {
                sourceSlice.CopyTo(canvasSlot);
            }

            writer.Write(canvas);
        }

        return outputFile;
    }

    /// <summary>
    /// Writes a combined video: [mapRender | 4px black separator | videoSubclip] side by side.
    /// Map video and video subclip are read in step and combined frame by frame.
    /// </summary>
    public void CombineSubclipAndMapVideo(
        CaptureMapVideoMessage message,
        Mat? staticAnnotationOverlay,
        IEnumerator<Frame>? index,
        IList<INPUT.ViewModels.Mapping.ProjectMap.Annotations.MapAnnotationViewModel>? annotations)
    {
        ArgumentNullException.ThrowIfNull(message);

        using var videoCapture = new VideoCapture(message.MapRenderVideoFile.FullName);
        using var videoSubcapture = new VideoCapture(message.VideoSubclipFile.FullName);

        if (!videoCapture.IsOpened() || !videoSubcapture.IsOpened())
        {
            throw new FileNotFoundException("Map render or video subclip file not found or could not be opened.");
        }

        if (staticAnnotationOverlay != null)
        {
            var overlay = staticAnnotationOverlay;
            if (overlay.Channels() != 4)
            {
                throw new ArgumentException(
                    "Overlay must be BGRA (4 channels).", nameof(staticAnnotationOverlay));
            }
        }

        // The width adds a 4px separator between the two videos, so 640 and 1280 wide inputs give
        // 1924. The height is the taller of the two inputs.
        var combinedWidth = videoCapture.FrameWidth + 4 + videoSubcapture.FrameWidth;
        var combinedHeight = Math.Max(videoCapture.FrameHeight, videoSubcapture.FrameHeight);

        if (Math.Max(videoCapture.Fps, videoSubcapture.Fps) <= 0 || combinedWidth <= 0 || combinedHeight <= 0)
        {
            throw new InvalidOperationException(
                $"Invalid combinedWidth({combinedWidth}),combinedHeight({combinedHeight}),Fps({Math.Max(videoCapture.Fps, videoSubcapture.Fps)})");
        }

        // The output uses the higher of the two input frame rates.
        using var writer = new VideoWriter(
            message.TempCombinedFile.FullName,
            FourCC.MP4V,
            Math.Max(videoCapture.Fps, videoSubcapture.Fps),
            new Size(combinedWidth, combinedHeight),
            isColor: true);

        using var frameMap = new Mat();
        using var frameVideoClip = new Mat();
        using var separator = new Mat(combinedHeight, 4, MatType.CV_8UC3, Scalar.Black);
        // One combined buffer is reused for each frame. HConcat writes into it, and annotations
        // draw over it.
        using var combined = new Mat(combinedHeight, combinedWidth, MatType.CV_8UC3);

        while (true)
        {
            var okMap = videoCapture.Read(frameMap);
            var okVideo = videoSubcapture.Read(frameVideoClip);

            // Writing ends as soon as either video runs out, so the output is as long as the
            // shorter input.
            if (!okMap || !okVideo)
            {
                break;
            }

            if (frameMap.Empty() || frameVideoClip.Empty())
            {
                break;
            }

            // HConcat needs equal row counts, so the shorter frame is padded with black at the
            // bottom. For example, a 480-row frame next to 720 rows gets 240 rows added.
            if (frameMap.Rows < combinedHeight)
            {
                Cv2.CopyMakeBorder(frameMap, frameMap, 0, combinedHeight - frameMap.Rows, 0, 0, BorderTypes.Constant, Scalar.Black);
            }

            if (frameVideoClip.Rows < combinedHeight)
            {
                Cv2.CopyMakeBorder(frameVideoClip, frameVideoClip, 0, combinedHeight - frameVideoClip.Rows, 0, 0, BorderTypes.Constant, Scalar.Black);
            }

            Cv2.HConcat([frameMap, separator, frameVideoClip], combined);

            // MoveNext runs once per combined frame before the annotations check, so the index
            // moves in step with the output even when annotations is null. Once the index is used
            // up, no more dynamic annotations are drawn.
            if (index != null && index.MoveNext() && annotations != null)
            {
                var dynamicAnnotations = annotations
                    .OfType<IHasAnnotationFilters>()
                    .OfType<DynamicAnnotation>();

                // Only visible, animated annotations that are both IHasAnnotationFilters and
                // DynamicAnnotation are rendered. Each one's filters run after its own render.
                foreach (var anno in dynamicAnnotations.Where(anno => anno is { IsAnimated: true } && anno.IsVisible))
                {
                    anno.CurrentFrame = index.Current;
                    // OutOfBounds is checked only after CurrentFrame is set, because it reflects
                    // the annotation's state for the current frame.
                    if (anno.OutOfBounds) continue;

                    anno.Render(combined);

                    foreach (var filter in ((IHasAnnotationFilters)anno).Filters)
                    {
                        filter.Apply(combined, anno);
                    }
                }
            }

            if (staticAnnotationOverlay != null)
            {
                // The blended image is a new Mat for each frame, and it is disposed once it has
                // been written.
                using var resultImage = combined.BlendWithAlphaChannel(staticAnnotationOverlay);
                writer.Write(resultImage);
            }
            else
            {
                writer.Write(combined);
            }
        }

        writer.Release();
    }

    /// <summary>
    /// Resizes the given Mat so it matches the target size. When a resize happens the input Mat
    /// is disposed and a new one is returned; otherwise the input is returned as is.
    /// </summary>
    internal static Mat ResizeToMatch(Mat mat, Size size)
    {
        // When a resize happens, the using disposes the input, so callers must replace their
        // reference with the return value. A 1280x720 Mat and a target of 1920x1080 give a new
        // 1920x1080 Mat, and the original is disposed.
        if (mat.Size() != size)
        {
            using var canvas = mat;
            return canvas.Resize(size, 0, 0, InterpolationFlags.Linear);
        }
        return mat;
    }

    /// <summary>
    /// Copies the video stream and takes the audio from the source file, starting at the clip's
    /// offset into it; the output ends with the shorter of the two.
    /// </summary>
    public async Task MuxAudioAsync(
        FileInfo videoFile,
        FileInfo outputFile,
        string audioSourceFilePath,
        TimeSpan audioStartOffset,
        CancellationToken token)
    {
        // The invariant culture keeps a dot as the decimal mark, so a 2.5 second offset becomes
        // "2.5" and never "2,5".
        var offset = audioStartOffset.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // Putting -ss before the second -i seeks only the audio input. "1:a:0?" makes the audio
        // map optional, so a source without audio still gives a video-only output, and -c:v copy
        // avoids re-encoding the video.
        var arguments = $"-y -i \"{videoFile.FullName}\" -ss {offset} -i \"{audioSourceFilePath}\" " +
                        $"-map 0:v:0 -map 1:a:0? -c:v copy -c:a aac -shortest \"{outputFile.FullName}\"";
        await _processManager.RunProcessAsync(_externalTools.FFmpeg, arguments, token).ConfigureAwait(false);
    }
}
