/*
 * Builds index frame sources for file inputs that the Calrero parser can read. GetFrameSource gets
 * the parse result through GetCalreroSource, then probes the merged output file with the metadata
 * service, which tries a fixed list of forced input codecs until one returns metadata. When the
 * parse produced segments, it writes the start location and timestamp uniqueness onto the node's
 * metadata. If the probed streams and parsed segments have the same count, it also copies names
 * and frame rates onto the streams pairwise. Parse failures are logged and come back as a result
 * whose two parts are both null.
 */
using Microsoft.Extensions.Logging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;

namespace INPUT.Lib.CalreroParser;

public class CalreroFrameSourceFactory
(
    ICalreroParser calreroParser,
    IMetadataService metadataService,
    Func<CalreroParseResult, FfmpegMetadata, CalreroIndexFrameSource> factory,
    ILogger<CalreroFrameSourceFactory> logger
) : IIndexFrameSourceFactory
{
    private ICalreroParser CalreroParser { get; } = calreroParser;

    private IMetadataService MetadataService { get; } = metadataService;

    private ILogger Logger { get; } = logger;

    private Func<CalreroParseResult, FfmpegMetadata, CalreroIndexFrameSource> Factory { get; } = factory;

    /// <summary>
    /// The parser's Detect call runs on a worker thread. Nodes that are not BaseFileInputNodeData
    /// answer false without reaching the parser.
    /// </summary>
    public async Task<bool> IsFastIndex(INodeData nodeData)
    {
        return await Task.Run(() => nodeData is BaseFileInputNodeData fileInputNodeData &&
                                    CalreroParser.Detect(fileInputNodeData) == CalreroParseResult.ParseResultStatus.Success).ConfigureAwait(false);
    }

    public async Task<IndexFrameSourceResult> GetFrameSource(FileInputNodeData node, IProgress<ProcessingProgress>? progress, CancellationToken token)
    {
        var calreroFrameSource = await GetCalreroSource(node, progress, token).ConfigureAwait(false);

        token.ThrowIfCancellationRequested();

        // A merged file with no parsed segments is returned with the source's own metadata as it
        // is. Node metadata is not touched and the file is not probed again.
        if (calreroFrameSource is { Result.MergedFile: not null, Result.ParsedSegments.Count: 0 } &&
            calreroFrameSource.FfmpegData is { } ffmpegData)
        {
            return new IndexFrameSourceResult(calreroFrameSource, ffmpegData);
        }

        // A null source also fails this pattern, so a failed parse ends here with an empty result.
        if (calreroFrameSource is not { Result.ParsedSegments.Count: > 0 })
        {
            return new IndexFrameSourceResult(null, null);
        }

        var startLocation = calreroFrameSource.Result.StartLocation;
        if (startLocation is not null)
        {
            var lat = startLocation.Latitude;
            var lon = startLocation.Longitude;
            node.NodeMetadata.SetLocationLatLong(new GpsLocation(lat, lon));
        }

        var ffmpegDataWithMetadata =
            await GetMergedFileMetadata(calreroFrameSource.Result.MergedFile, calreroFrameSource.Result.MergedSyncWarning).ConfigureAwait(false);

        // Null metadata or metadata with no streams gives an empty result even though the parse
        // itself succeeded.
        if (ffmpegDataWithMetadata?.Streams?.Any() != true)
        {
            return new IndexFrameSourceResult(null, null);
        }

        var hasUniqueTimestamps = calreroFrameSource.Result.ParsedSegments.All(x => x.HasUniqueTimeStamps());
        node.NodeMetadata.SetNodeHasUniqueTimestamps(hasUniqueTimestamps);

        // Streams and segments are paired by position only. With 3 streams and 2 segments, for
        // example, no names or frame rates are copied at all.
        if (ffmpegDataWithMetadata.Streams.Count == calreroFrameSource.Result.ParsedSegments.Count)
        {
            foreach (var (fpInfoStream, calreroStream) in ffmpegDataWithMetadata.Streams.Zip(calreroFrameSource.Result.ParsedSegments))
            {
                fpInfoStream.ChannelName = calreroStream.ChannelName;
                fpInfoStream.RecordingName = calreroStream.RecordingName;
                // A frame rate supplied by the parser wins. Otherwise a rate is estimated only for
                // video segments and rounded to four decimals, so 29.97002997 becomes 29.97.
                if (calreroStream.FramesPerSecond is { } framesPerSecond)
                {
                    fpInfoStream.EstimatedFramesPerSecond = framesPerSecond;
                }
                else if (calreroStream.SegmentType == CalreroParsedSegmentType.Video && calreroStream.EstimateFrameRate() is { } fps)
                {
                    fpInfoStream.EstimatedFramesPerSecond = Math.Round(fps, 4);
                }
            }
        }

        return new IndexFrameSourceResult(calreroFrameSource, ffmpegDataWithMetadata);
    }

    private async Task<CalreroIndexFrameSource?> GetCalreroSource(FileInputNodeData fileInputNodeData, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        var parseResult = await CalreroParser.Parse(fileInputNodeData, progress, cancellationToken).ConfigureAwait(false);

        // A null parse result is logged as an error, unlike an unsuccessful status, which is
        // handled by the switch below.
        if (parseResult is not { } result)
        {
            Logger.LogError("Fast index did not return a result for file {filePath}", fileInputNodeData.FilePath);
            return null;
        }

        // Case order matters, and the awaited probes run while the guards are evaluated. The first
        // case takes a merged file with no segments whose metadata can be read. The second catches
        // any other successful parse with no segments. The third needs a merged file whose
        // metadata can be read. A success with segments but no readable merged file falls through
        // to default.
        switch (result.Status)
        {
            case CalreroParseResult.ParseResultStatus.Success
                when result is { MergedFile: { } mergedFile, ParsedSegments.Count: 0 } &&
                     await GetMergedFileMetadata(mergedFile, result.MergedSyncWarning).ConfigureAwait(false) is { } ffmpegData:
                return Factory(result, ffmpegData);
            case CalreroParseResult.ParseResultStatus.Success when result.ParsedSegments is { Count: 0 }:
                Logger.LogError("Fast index did return any parsed video segments for file {filePath}", fileInputNodeData.FilePath);
                return null;
            case CalreroParseResult.ParseResultStatus.Success
                when result.MergedFile is { } mergedFile &&
                     await GetMergedFileMetadata(mergedFile, result.MergedSyncWarning).ConfigureAwait(false) is { } ffmpegDataFromSegments:
                Logger.LogInformation("Fast index on {filePath} generated file(s) {fileLocations}",
                    fileInputNodeData.FilePath, string.Join(", ", result.ParsedVideoSegments.Select(x => x.FileLocation)));
                return Factory(result, ffmpegDataFromSegments);
            default:
                // Only a parse that was detected and then failed is logged as an error. Undetected
                // input is just informational.
                if (result.Detected && result.Status != CalreroParseResult.ParseResultStatus.NotDetected)
                {
                    Logger.LogError("Fast index failed {status} - {message} on file {filePath}", result.Status, result.Message, fileInputNodeData.FilePath);
                }
                else
                {
                    Logger.LogInformation("Fast index can't parse {filePath}", fileInputNodeData.FilePath);
                }
                return null;
        }
    }

    private async Task<FfmpegMetadata?> GetMergedFileMetadata(string? filePath, MergedSyncWarning mergedSyncWarning)
    {
        // A null path throws here instead of returning null.
        ArgumentNullException.ThrowIfNull(filePath, nameof(filePath));

        FfmpegMetadata? ffmpegDataWithMetadata = null;

        // Auto is tried first, then the specific codecs in this order. The first non-null result
        // wins, so this order sets the priority.
        ForceInputCodec[] codecsToTry =
        [
            ForceInputCodec.Auto,
            ForceInputCodec.H264,
            ForceInputCodec.M4V,
            ForceInputCodec.Mjpeg,
            ForceInputCodec.Mpeg2,
            ForceInputCodec.H263,
        ];

        foreach (var codec in codecsToTry)
        {
            ffmpegDataWithMetadata = await MetadataService.GetMetadataWithCodecAsync(filePath, codec).ConfigureAwait(false);

            if (ffmpegDataWithMetadata != null)
            {
                // Add the sync warning from the merge operation
                ffmpegDataWithMetadata.MergedSyncWarning = mergedSyncWarning;
                break;
            }
        }

        // Stays null when every codec attempt returns nothing.
        return ffmpegDataWithMetadata;
    }
}
