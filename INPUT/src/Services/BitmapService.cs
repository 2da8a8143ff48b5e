/*
 * Renders video frames and node previews as WPF bitmaps by opening files through the managed
 * ffmpeg service, seeking, decoding and converting frames. Exact frame images use the file's index
 * to seek to an earlier key frame, and the frame provider then decodes forward to the requested
 * frame. Node previews resolve the node to a file and stream, drop frames the black-detect filter
 * flags, and fall back to unfiltered frames. Execution-graph previews run a preview processor into
 * a temporary directory and read back the first file there. Bitmap creation and pixel updates run
 * on the dispatcher thread, and a WriteableBitmap is reused when its size matches the new frame.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using CommunityToolkit.Diagnostics;
using INPUT.Ffmpeg;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Graphs;
using INPUT.Lib.Indexing;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using Frame = INPUT.Lib.Models.Framing.Frame;

namespace INPUT.Services;

public class BitmapService(
    ITempFileManager profileManager,
    IDispatcher dispatcher,
    IManagedFfmpegService managedFfmpegService,
    IIndexService indexService,
    IFrameProvider frameProvider,
    IBitmapWatermarkService bitmapWatermarkService,
    IBitmapSourceConverter bitmapSourceConverter,
    IFileList fileList,
    IFileLoader fileLoader,
    ILogger<BitmapService> logger) : IBitmapService
{
    private ITempFileManager profileManager = profileManager;
    private IDispatcher dispatcher = dispatcher;
    private IManagedFfmpegService managedFfmpegService = managedFfmpegService;
    private IIndexService indexService = indexService;
    private IFrameProvider frameProvider = frameProvider;
    private IBitmapWatermarkService bitmapWatermarkService = bitmapWatermarkService;
    private IBitmapSourceConverter bitmapSourceConverter = bitmapSourceConverter;
    private IFileList fileList = fileList;
    private IFileLoader fileLoader = fileLoader;
    public ILogger<BitmapService> Logger { get; } = logger;

    public virtual async Task<BitmapSource?> GetImageAsync(VideoFileInfo file, Frame frame, FileInputNode? fileInputNode, CancellationToken token)
    {
        var file1 = file;

        // Reads file1, the caller's argument, rather than file, which may be replaced below;
        // yields null when there is no original path or the node does not expose IInputNodeData.
        async Task<VideoFileInfo?> LoadFileInfo()
        {
            if (file1.OriginalFilePath == null)
            {
                return null;
            }

            if (fileInputNode is null || fileInputNode.GetData() is not IInputNodeData data)
            {
                return null;
            }

            return await indexService.GetFileInfo(data, null, token).ConfigureAwait(false);
        }

        // Only an unindexed file triggers the lookup, and a null lookup result keeps the original
        // file.
        if (file.Index is null && await LoadFileInfo().ConfigureAwait(false) is { } info)
        {
            file = info;
        }
        
        // Passes only when file is non-null and has a SourceFilePath.
        if (file is not { SourceFilePath: not null })
        {
            return null;
        }

        var seekFrame = frame;
        
        var index = file.Index;
            
        // With a loaded index, the requested frame may first be swapped for the one GetFrame
        // returns (offset 0, using the file's seek mode), and decoding then starts from the key
        // frame before it; without a loaded index the seek targets the requested frame itself.
        if (index is not null and { IsLoaded: true })
        {
            var previousKeyUnparseableFrame = await index.GetFrame(frame, 0, file.Metadata.SeekMode, token).ConfigureAwait(false);

            if (previousKeyUnparseableFrame is not null)
            {
                frame = previousKeyUnparseableFrame;
            }
        
            var previousKeyFrame = await index.GetPreviousKeyFrame(frame, token).ConfigureAwait(false);
            
            var f = previousKeyFrame ?? frame;

            seekFrame = f;
        }

        // Opens only the stream of the requested frame; the context is disposed when the method
        // returns.
        using var ffmpegContext = managedFfmpegService.LoadFile(file, frame.StreamIndex);
        
        if (ffmpegContext is null)
        {
            return null;
        }

        SeekOperation seek;
        // A NullReferenceException while building the seek is logged with the file's stream list
        // and becomes a null result.
        try
        {
            seek = file.SeekFrame(seekFrame, ffmpegContext.GetTimeBase());
        }
        catch (NullReferenceException e)
        {
            Logger.LogError(e, "Caught null reference building seek operation, info: {FrameStreamIndex} - {File} - {StreamsCount} - {FileStreams}", frame.StreamIndex, file.SourceFilePath, file.Metadata.Streams?.Count ?? 0, file.Metadata.Streams is null ? "null" : string.Join(" | ", file.Metadata.Streams.Select(s => $"{s.Index}-{s.CodecType}")));
            return null;
        }
        
        // The provider decodes from the seek point up to frame; FirstOrDefaultAsync makes an empty
        // sequence give null.
        var result = await frameProvider.SeekToTargetFrame(ffmpegContext, seek, frame, token)
            .WithPixelFormat(Norderio.Ffmpeg.Util.PixelFormat.BGR24)
            .ToAsyncEnumerable()
            .SelectAwait(bitmapSourceConverter.ToBitmapSource, token)
            .FirstOrDefaultAsync(token)
            .ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Returns the full path of whichever file EnumerateFiles lists first, or null when the
    /// processor wrote nothing.
    /// </summary>
    private async Task<string?> GetPreviewImagePathForExecutionGraph(ExecutionGraph graph)
    {
        ArgumentNullException.ThrowIfNull(graph);

        return await profileManager.DoInTempDirectory(async tempDir =>
        {
            await GeneratePreviewImages(graph, tempDir).ConfigureAwait(false);

            var outputDir = tempDir;
            
            return outputDir.EnumerateFiles().FirstOrDefault()?.FullName;
        }, Logger, preserveDirectory: false).ConfigureAwait(false);
    }

    public async Task<BitmapSource?> GetPreviewForExecutionGraph(ExecutionGraph graph)
    {
        ArgumentNullException.ThrowIfNull(graph);

        // The bitmap is loaded from the generated file inside the callback, and this call asks to
        // keep the temporary directory.
        return await profileManager.DoInTempDirectory(async tempDir =>
        {
            await GeneratePreviewImages(graph, tempDir).ConfigureAwait(false);
            return GetImageSourceFromFile(tempDir.EnumerateFiles().FirstOrDefault());
        }, Logger, preserveDirectory: true).ConfigureAwait(false);
    }

    public async Task<BitmapSource?> GetFrameImageAsync(Frame frame, VideoFileInfo file, IFrameStepper frameStepper, CancellationToken cancellationToken,
        Frame? keyFrame = null, 
        BitmapSource? imageToUpdate = null)
    {
        try
        {
            // keyFrame acts as a gate: when none is passed, it is taken from the index, and
            // without one the method returns null.
            if (keyFrame is null && file.Index is { } index)
            {
                keyFrame = await index.GetPreviousKeyFrame(frame, cancellationToken).ConfigureAwait(false);
            }

            if (keyFrame is null)
            {
                return null;
            }

            var currentFrameRendering = await GetFrame(frame, file, frameStepper, cancellationToken, imageToUpdate).ConfigureAwait(false);
            
            return currentFrameRendering;
        }
        catch (Exception ex)
        {
            // Every exception, cancellation included, is logged and turned into null, so callers
            // only see null.
            Logger.LogError(ex, "Error occurred when rendering frame.");
            return null;
        }
    }

    private async Task<BitmapSource?> GetFrame(Frame frame, VideoFileInfo file, IFrameStepper frameStepper, 
        CancellationToken cancellationToken,
        BitmapSource? imageToUpdate = null)
    {
        var wrapper = await frameStepper.GetFrame(file, frame, cancellationToken).ConfigureAwait(false);

        if (wrapper is null)
        {
            return null;
        }

        // The DPI is read on the dispatcher thread, then used for any new bitmap.
        Dpi dpi = dispatcher.Invoke(() => Dpi.Current);
        
        return await GetBitmap(wrapper, dpi, imageToUpdate as WriteableBitmap, cancellationToken).ConfigureAwait(false);
    }

    private static BitmapSource? GetImageSourceFromFile(FileInfo? imageFile)
    {
        // Null for a null or missing file.
        if (imageFile?.Exists == true)
        {
            return new BitmapImage().LoadFromFile(imageFile.FullName);
        }

        return null;
    }

    public Task<BitmapSource?> GetPreviewImage(IInputNode node, CancellationToken token)
    {
        // Task.Run moves the file resolution and decoding off the calling thread.
        return Task.Run(() => GetPreviewImageImpl(node, token));
    }

    private async Task<BitmapSource?> GetPreviewImageImpl(IInputNode node, CancellationToken token)
    {
        Guard.IsNotNull(node, nameof(node));

        // Marker previews show their exact source frame via GetImageAsync; they pass
        // CancellationToken.None, so token does not cancel this path.
        if (node is MarkerInputNode markerInputNode)
        {
            var fileInputNode = fileList.GetFileInputNodeFromMarkerInputNode(markerInputNode);
            
            var markerPreview = await GetImageAsync(markerInputNode.SourceFile, markerInputNode.SourceFrame,
                fileInputNode, CancellationToken.None);
            
            return markerPreview;
        }
        
        // isBlack carries the previous frame's verdict into IsBlackFrame by ref, so black runs are
        // tracked across frames; non-black frames pass the Where.
        var blackDetect = new BlackDetectFilter() { Amount = 0.7, MinimumDuration = TimeSpan.Zero };
        
        bool isBlack = false;

        // Concat starts the unfiltered decode only if the filtered one yields nothing, so a clip
        // that is black throughout still previews its first frame; the bitmap is built on the
        // dispatcher thread.
        var frame = await LoadFile(node, blackDetect)
            .Where(frame =>
            {
                return !(isBlack = BlackDetectFilter.IsBlackFrame(ref frame, isBlack));
            })
            .Concat(LoadFile(node))
            .Select(frame => dispatcher.Invoke(() => frame.ToWriteableBitmap(Dpi.Independent)))
            .FirstOrDefaultAsync(token)
            .ConfigureAwait(false);
        
        return frame;
    }

    /// <summary>
    /// Every failed step ends the sequence empty; the ffmpeg context lives as long as the
    /// enumeration and is disposed when it ends.
    /// </summary>
    private async IAsyncEnumerable<Norderio.Ffmpeg.Util.Frame> LoadFile(IInputNode node, params FilterSpecBase[] filters)
    {
        var streamResolver = new BitmapService.StreamResolver(fileLoader);

        var c = fileList.ResolveFileNode(node);

        if (c is null)
        {
            yield break;
        }
        
        var file = await streamResolver.ResolveAsync(c).ConfigureAwait(false);

        if (file is null)
        {
            yield break;
        }

        using var ffmpeg = managedFfmpegService.LoadFile(file);
        if (ffmpeg is null || ffmpeg.Streams.All(s => !s.IsVideo))
        {
            yield break;
        }

        (Frame? StartFrame, int? StreamIndex) target = node switch
        {
            SubclipStreamInputNode { Subclip.StartingFrame: { } subclipStreamFrame, Stream: { } subclipStream } => (subclipStreamFrame, subclipStream.Index),
            ISubclipNode { Subclip.StartingFrame: { } subclipFrame } => (subclipFrame, null),
            MarkerInputNode { SourceFrame: { } markerFrame } => (markerFrame, null),
            StreamInputNode { Stream: { } stream } => (null, stream.Index),
            FileInputNode => (null, ffmpeg.Streams.First(s => s.IsVideo).Index),
            _ => (null, null),
        };

        // The switch above picks start frame and stream by node type, taking the first arm that
        // matches: subclip stream nodes give both, subclip and marker nodes only a frame, stream
        // nodes only a stream, file nodes their first video stream, and others neither.
        var targetFrame = target.StartFrame;

        streamResolver.StreamIndex = target.StreamIndex;
        // When the node names no stream, the start frame's stream is used.
        if (streamResolver.StreamIndex is null) streamResolver.StreamIndex = targetFrame?.StreamIndex;

        // Stops when no stream is known, when the start frame belongs to a different stream, or
        // when that stream is not video.
        if (!streamResolver.StreamIndex.HasValue || (targetFrame is not null && targetFrame.StreamIndex != streamResolver.StreamIndex.Value) || !ffmpeg.Streams[streamResolver.StreamIndex.Value].IsVideo) 
            yield break;

        // With no start frame decoding begins at the start of the stream; otherwise the frame is
        // converted into a seek using its stream's time base.
        SeekOperation? seek = targetFrame is null
            ? SeekOperation.Start(streamResolver.StreamIndex.GetValueOrDefault())
            : file.SeekFrame(targetFrame, ffmpeg.Streams[targetFrame.StreamIndex].TimeBase);

        streamResolver.Seek = seek;

        if (streamResolver.Seek is not null)
        {
            ffmpeg.Seek(streamResolver.Seek, NullLogger.Instance);
        }
        
        // Every other stream is set to Discard.All so only the chosen stream's packets are kept.
        ffmpeg.Streams
            .Where(ms => ms.Index != streamResolver.StreamIndex.Value)
            .ToList().ForEach(ms => ms.Discard = Discard.All);
        
        // Seeking can land before the target, so frames still short of it are skipped; for a Pts
        // seek to 1000, frames at 900 and 950 are dropped and 1000 is the first yielded.
        IFrameSource frameSource = ffmpeg.Decode(streamResolver.StreamIndex.Value, Logger)
            .SkipWhile(frame => streamResolver.Seek is not null && IsWithinSeekTarget(frame, streamResolver.Seek));

        // The filters get the chosen stream's codec parameters, and frames leave as RGB32.
        var frameResult = frameSource.Filter(ffmpeg.Streams[streamResolver.StreamIndex.Value].CodecParameters, filters)
            .WithPixelFormat(Norderio.Ffmpeg.Util.PixelFormat.RGB32);

        foreach (var frame in frameResult)
        {
            yield return frame;
        }
    }
    
    public Task<BitmapSource?> GetImageAsync(FilterSpecBase filter, CancellationToken token)
    {
        return Task.Run(() => GetImageAsyncImpl(filter, token));
    }

    private async Task<BitmapSource?> GetImageAsyncImpl(FilterSpecBase filter, CancellationToken token)
    {
        // The filter itself is the input: a libavfilter source opened as a format context, with
        // stream 0 decoded.
        using var ffmpeg = new FormatContext(new LibAVFilterInput([filter]), default(DemuxerGlobalOptions));

        // The token is checked once before decoding and then only by the async conversion and
        // FirstOrDefaultAsync.
        token.ThrowIfCancellationRequested();
        
        var results = await ffmpeg.Decode(0, Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance)
            .ToAsyncEnumerable()
            .SelectAwait(bitmapSourceConverter.ToBitmapSource, token)
            .FirstOrDefaultAsync(token)
            .ConfigureAwait(false);
        
        return results;
    }

    /// <summary>
    /// True means the frame is still before the seek target and should be skipped; Start seeks and
    /// unknown seek types skip nothing, Pts compares presentation timestamps and BytePosition
    /// compares byte offsets.
    /// </summary>
    internal static bool IsWithinSeekTarget(Norderio.Ffmpeg.Util.Frame frame, SeekOperation operation)
    {
        bool isWithinTarget = operation.SeekType switch
        {
            SeekType.Start => false,
            SeekType.Pts => frame.Pts < operation.GetPts(),
            SeekType.BytePosition => frame.Position < operation.GetBytePosition(),
            _ => false,
        };

        return isWithinTarget;
    }

    private static async Task GeneratePreviewImages(ExecutionGraph graph, DirectoryInfo tempDir)
    {
        ArgumentNullException.ThrowIfNull(graph);

        // The processor writes into tempDir, overwriting conflicts, and runs without cancellation;
        // its result is not used.
        var generateResult = await new PreviewImageExecutionProcessor(
                graph,
                tempDir,
                Locator.GetRequiredService<ITempFileManager>(),
                Locator.GetRequiredService<IServiceProvider>(),
                Locator.GetRequiredService<ILogger<PreviewImageExecutionProcessor>>()
            ).Execute(new ExecutionSettings(FileConflictStrategy.Overwrite, true, CancellationToken.None))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// If imageToUpdate is not a WriteableBitmap, the caller passes null and a new bitmap is made.
    /// </summary>
    private async Task<System.Windows.Media.Imaging.WriteableBitmap?> GetBitmap(AvFrameWrapper? avFrameWrapper
        , Dpi withDpi, System.Windows.Media.Imaging.WriteableBitmap? imageToUpdate, CancellationToken token)
    {
        WriteableBitmap? existingBitmap = imageToUpdate;

        // Cancellation is checked before switching threads and again on the dispatcher, so a
        // cancelled call either returns null here or returns imageToUpdate unchanged.
        if (token.IsCancellationRequested)
        {
            return null;
        }

        await dispatcher.InvokeAsync(() =>
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // A bitmap whose pixel width and height match the frame is overwritten in place; any
            // size change, such as 1920x1080 to 1280x720, creates a new bitmap at withDpi.
            if (existingBitmap is null || existingBitmap.PixelWidth != avFrameWrapper!.PixelWidth || existingBitmap.PixelHeight != avFrameWrapper.PixelHeight)
            {
                existingBitmap = avFrameWrapper!.Frame.ToWriteableBitmap(withDpi);
            }
            else
            {
                avFrameWrapper.Frame.ToWriteableBitmap(existingBitmap);
            }
        }).ConfigureAwait(false);

        return existingBitmap;
    }

    /// <summary>
    /// The first decoded frame of the given stream, or of the first video stream when none is given; null when the
    /// file has no such stream.
    /// </summary>
    public async Task<BitmapSource> GetFrameFromVideoAsync(VideoFileInfo videoFileInfo, int? streamIndex, CancellationToken token)
    {
        using var ffmpeg = managedFfmpegService.LoadFile(videoFileInfo);
        // An explicit streamIndex is used as given; otherwise the first video stream is taken, and
        // the int? cast makes FirstOrDefault give null rather than 0 when there is no video
        // stream.
        var index = streamIndex ?? ffmpeg?.Streams.Where(s => s.IsVideo).Select(s => (int?)s.Index).FirstOrDefault();
        if (ffmpeg is null || index is null)
        {
            return null!;
        }

        // Decoding below is synchronous, so the token is checked only here before it starts.
        token.ThrowIfCancellationRequested();
        // The cast to a nullable frame lets an empty decode be told apart from a default frame
        // struct.
        var frame = ffmpeg.Decode(index.Value, Logger)
            .WithPixelFormat(Norderio.Ffmpeg.Util.PixelFormat.BGR24)
            .Select(f => (Norderio.Ffmpeg.Util.Frame?)f)
            .FirstOrDefault();
        return frame is null ? null! : await bitmapSourceConverter.ToBitmapSource(frame.Value).ConfigureAwait(false);
    }

    public async Task<BitmapSource?> GetFrameImage(AvFrameWrapper wrapper, BitmapSource? imageToUpdate, Dpi withDpi, CancellationToken token)
        => await GetBitmap(wrapper, withDpi, imageToUpdate as WriteableBitmap, token).ConfigureAwait(false);

    /// <summary>
    /// Input nodes have a preview frame; other nodes have none here.
    /// </summary>
    public Task<BitmapSource?> GetPreviewForNode(INode node)
        => node is IInputNode inputNode ? GetPreviewImage(inputNode, CancellationToken.None) : Task.FromResult<BitmapSource?>(null);

    /// <summary>
    /// The node's preview written to a new temporary PNG; null when the node has no preview.
    /// </summary>
    public async Task<string> GetPreviewPathForNode(INode node)
    {
        var preview = await GetPreviewForNode(node).ConfigureAwait(false);
        if (preview is null)
        {
            return null!;
        }

        // A random file name in the profile manager's temporary directory, given a .png extension.
        var file = new FileInfo(Path.ChangeExtension(new DirectoryInfo(profileManager.GetTempDirectory()).NewRandomFile().FullName, ".png"));
        // Saving runs on the dispatcher thread, where the preview bitmap was created; WPF objects
        // are tied to their creating thread unless frozen.
        await dispatcher.InvokeAsync(() => preview.Save(file)).ConfigureAwait(false);
        return file.FullName;
    }

    /// <summary>
    /// The frame is saved as the user sees it: with the licence watermark where the licence asks for one.
    /// </summary>
    public async Task SaveImageAsync(VideoFileInfo file, Frame frame, FileInfo outputFile, FileInputNode fileInputNode, CancellationToken token)
    {
        // Uses the same key-frame seeking as on-screen display, so the saved image is the exact
        // requested frame.
        var bitmap = await GetImageAsync(file, frame, fileInputNode, token).ConfigureAwait(false);
        await bitmapWatermarkService.SaveAsync(bitmap!, outputFile).ConfigureAwait(false);
    }

    /// <summary>
    /// Holds the stream index and seek that LoadFile chooses, so the lambdas built there read them
    /// from one object.
    /// </summary>
    private sealed class StreamResolver(IFileLoader fileLoader)
    {
        public SeekOperation? Seek { get; set; }

        public int? StreamIndex { get; set; }

        public async Task<VideoFileInfo?> ResolveAsync(FileInputNode localFile)
        {
            // A file node that already has its file info is returned as is, without loading.
            if (localFile.FileInfo is { } fileInfo)
            {
                return fileInfo;
            }

            // Otherwise the node's data is loaded through the file loader, and FileInfo is read
            // again, which may still be null.
            await fileLoader
                .LoadNodeData(new[] { localFile.GetData() })
                .ConfigureAwait(false);

            return localFile.FileInfo;
        }
    }
}
