/*
 * Resolves input nodes into VideoFileInfo records, which carry the parsed metadata and, for
 * file-backed nodes, a remote frame index. GetFileInfo dispatches on the node's runtime type.
 * Subclip and stream nodes are unwrapped and passed to the file handler, and subclips then get
 * their source path updated. File results are cached on the node, so later calls return the same
 * record. Marker nodes are probed for metadata only and get no index.
 */
using System.IO;

using CommunityToolkit.Diagnostics;

using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing;

public partial class IndexService : IIndexService
{
    private readonly IMetadataService metadataService;
    private readonly IIndexFrameSourceFactory frameSourceFactory;
    /// <summary>
    /// Fallback frame source, used when the factory supplies none or when a codec is forced on the
    /// node.
    /// </summary>
    private readonly Func<FileInputNodeData, FileNodeIndexFrameSource> fileFrameSource;
    /// <summary>
    /// Builds the index from the node, the chosen frame source and the seek mode taken from the
    /// metadata.
    /// </summary>
    private readonly Func<FileInputNodeData, ITransientFrameSource, SeekMode, RemoteIndex> remoteIndexFactory;
    private readonly IFileMetadataService fileMetadataService;
    private readonly ITimeZoneProvider timeZoneProvider;
    private ILogger<IndexService> logger;

    [LoggerMessage(Level = LogLevel.Warning, Message = "Could not load metadata for {source}.")]
    private static partial void WarnLoadingMetadata(ILogger logger, string source);

    public IndexService(
        IMetadataService metadataService,
        IIndexFrameSourceFactory frameSourceFactory,
        Func<FileInputNodeData, FileNodeIndexFrameSource> fileFrameSource,
        Func<FileInputNodeData, ITransientFrameSource, SeekMode, RemoteIndex> remoteIndexFactory,
        IFileMetadataService fileMetadataService,
        ITimeZoneProvider timeZoneProvider,
        ILogger<IndexService> logger)
    {
        this.metadataService = metadataService;
        this.frameSourceFactory = frameSourceFactory;
        this.fileFrameSource = fileFrameSource;
        this.remoteIndexFactory = remoteIndexFactory;
        this.fileMetadataService = fileMetadataService;
        this.timeZoneProvider = timeZoneProvider;
        this.logger = logger;
    }

    public async Task<VideoFileInfo?> GetFileInfo(IInputNodeData node, IProgress<ProcessingProgress>? progress, CancellationToken token)
    {
        Guard.IsNotNull(node);

        // Partner evidence nodes are never probed, so they get empty metadata and no index.
        if (node is PartnerEvidenceRemoteNodeData partnerEvidence)
        {
            return new VideoFileInfo(new(), null)
            {
                EcomEvidence = partnerEvidence
            };
        }
        try
        {
            // The flag is cleared in the finally block, so it resets on success, on exceptions and
            // on cancellation alike.
            node.IsActive = true;
            // More specific node types come before the types they are handed on as, so each node
            // reaches its most specific handler.
            var task = node switch
            {
                SubclipStreamInputNodeData subclipStreamNode => this.Handle(subclipStreamNode, token),
                SubclipInputNodeData subclip => this.Handle(subclip, token),
                StreamInputNodeData nodeStreamData => this.Handle(nodeStreamData, token),
                FileInputNodeData nodeData => this.Handle(nodeData, progress, token),
                MarkerInputNodeData markerNodeData => this.Handle(markerNodeData, token),
                _ => Task.FromResult<VideoFileInfo?>(null),
            };
            return await task.ConfigureAwait(false);
        }
        finally
        {
            node.IsActive = false;
        }
    }

    public async Task<bool> IsFastIndex(IInputNodeData node)
    {
        string? filePath = node switch
        {
            MarkerInputNodeData markerNodeData => markerNodeData.SourceVideoFilePath,
            BaseFileInputNodeData nodeData => nodeData.FilePath,
            _ => null,
        };
        // A missing path or a file that is not on disk reports false without asking the factory.
        if (filePath == null || !File.Exists(filePath))
        {
            return false;
        }
        return await this.frameSourceFactory.IsFastIndex(node).ConfigureAwait(false);
    }

    private async Task<VideoFileInfo?> Handle(StreamInputNodeData node, CancellationToken token)
    {
        var baseNode = node.FileNodeData;
        return await this.Handle(baseNode, null, token).ConfigureAwait(false);
    }

    private async Task<VideoFileInfo?> Handle(FileInputNodeData node, IProgress<ProcessingProgress>? progress, CancellationToken token)
    {
        // A cached result counts only once it has an index; a cached record with a null index is
        // rebuilt.
        if (node.FileInfo is { Index: not null } rvf)
        {
            return rvf;
        }

        var metadata = node.Metadata;
        ITransientFrameSource? indexFrameSource = null;

        // The factory is tried only when no codec is forced. When it returns a frame source, its
        // metadata replaces the node's own.
        if (node.ForceInputCodec == ForceInputCodec.Auto
            && await this.frameSourceFactory.GetFrameSource(node, progress, token).ConfigureAwait(false) is { FrameSource: not null } result)
        {
            (indexFrameSource, metadata) = result;
        }
        // Cancellation is checked after the factory call, so a cancelled probe throws before any
        // warning is logged or any node state is changed.
        token.ThrowIfCancellationRequested();

        if (metadata is null)
        {
            WarnLoadingMetadata(this.logger, node.FilePath ?? node.OriginalFilePath ?? "Unknown");
            return null;
        }

        if (indexFrameSource == null)
        {
            // In the fallback path, file-level details are read from the original path: a start
            // time and, when available, one name per stream.
            indexFrameSource = this.fileFrameSource(node);
            if (PathHelper.TryGetInfo(node.OriginalFilePath, out System.IO.FileSystemInfo? fileSystemInfo)
                && fileSystemInfo is FileInfo fileInfo)
            {
                var fileMetadata = fileMetadataService.GetFileMetadata(fileInfo);
                if (fileMetadata?.StartDateTime is DateTime startTime)
                {
                    node.NodeMetadata.SetFileDateTime(startTime, timeZoneProvider.Current);
                    node.Streams.ForEach(x => x.NodeMetadata.SetFileDateTime(startTime, timeZoneProvider.Current));
                }
                // Names are applied by position only when the counts match. For example, two names
                // for two streams give stream 0 the first name and stream 1 the second, while
                // three names for two streams apply none.
                if (fileMetadata != null
                    && fileMetadata.StreamNames.Count == node.Streams.Count)
                {
                    int i = 0;
                    foreach (var streamName in fileMetadata.StreamNames)
                    {
                        node.Streams[i].Stream.ChannelName = streamName;
                        node.Streams[i++].NodeMetadata.SetDefaultDisplay(streamName);
                    }
                }
            }
        }

        var index = this.remoteIndexFactory(node, indexFrameSource, metadata.SeekMode);
        var rv = new VideoFileInfo(metadata, index)
        {
            OriginalFilePath = node.OriginalFilePath ?? node.FilePath
        };

        // The record is stored on the node before the version upgrade, so the early return at the
        // top serves later calls.
        node.FileInfo = rv;
        await node.UpgradeVersion(indexFrameSource.UserFileType, token).ConfigureAwait(false);
        return rv;
    }

    private async Task<VideoFileInfo?> Handle(MarkerInputNodeData node, CancellationToken token)
    {
        // An image file is generated when the marker has no path or its file is gone; the second
        // existence check covers generation that produced nothing.
        if (string.IsNullOrWhiteSpace(node.FilePath) || !File.Exists(node.FilePath))
        {
            await node.GenerateImageFile(token).ConfigureAwait(false);
        }
        if (File.Exists(node.FilePath))
        {
            FfmpegMetadata? metadata;

            // When the source video still exists, it is probed with a codec derived from its
            // recorded format name. Otherwise the marker's own file is probed with automatic
            // detection.
            if (node.SourceFile is VideoFileInfo fileInfo && File.Exists(fileInfo.SourceFilePath))
            {
                metadata = await this.metadataService.GetMetadataWithCodecAsync(fileInfo.SourceFilePath, DetermineFromFormatName(fileInfo.Metadata.Format?.FormatName)).ConfigureAwait(false);
            }
            else
            {
                metadata = await this.metadataService.GetMetadataWithCodecAsync(node.FilePath, ForceInputCodec.Auto).ConfigureAwait(false);
            }
            token.ThrowIfCancellationRequested();

            if (metadata is not null)
            {
                // Marker results carry metadata only, with a null index.
                return new(metadata, null)
                {
                    OriginalFilePath = node.OriginalFilePath
                };
            }
        }
        return null;
    }
    private async Task<VideoFileInfo?> Handle(SubclipInputNodeData node, CancellationToken token)
    {
        // The three-argument call is the file handler overload, not this one, so it does not recurse.
        var rv = await this.Handle(node, null, token).ConfigureAwait(false);
        UpdateSubclip(node.Subclip, rv);
        return rv;
    }

    private async Task<VideoFileInfo?> Handle(SubclipStreamInputNodeData node, CancellationToken token)
    {
        var rv = await this.Handle((StreamInputNodeData)node, token).ConfigureAwait(false);
        UpdateSubclip(node.Subclip, rv);
        return rv;
    }

    private static void UpdateSubclip(Subclip? subclip, VideoFileInfo? videoFileInfo)
    {
        if (subclip is null || videoFileInfo is null)
        {
            return;
        }
        // Only subclips that report a stream index get a source path, and only if the file exists.
        // The path is stored in its full, absolute form.
        if (subclip.GetStreamIndex() is not null)
        {
            var info = new System.IO.FileInfo(videoFileInfo.SourceFilePath);
            if (info.Exists)
            {
                subclip.SourceFilePath = info.FullName;
            }
        }
    }

    /// <summary>
    /// The match ignores case through upper-casing, so "h264" gives H264. Null or any unlisted
    /// name, such as "mov", gives Auto.
    /// </summary>
    internal static ForceInputCodec DetermineFromFormatName(string? codec) => codec?.ToUpperInvariant() switch
    {
        "M4V" => ForceInputCodec.M4V,
        "H263" => ForceInputCodec.H263,
        "H264" => ForceInputCodec.H264,
        "MJPEG" => ForceInputCodec.Mjpeg,
        "MPEG2" => ForceInputCodec.Mpeg2,
        _ => ForceInputCodec.Auto
    };
}
