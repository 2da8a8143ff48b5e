/*
 * Turns file input nodes into CalreroParseResult objects by detecting a format, carving each file
 * into segments, and then merging each result's streams into a single file that is moved into a
 * per-instance conversions directory. Parse and ParseSplit both run inside a temporary directory
 * from the temp file manager: ParseRequest picks single-file parsing or multi-file concatenation,
 * and Merge then finishes each result. Multi-file requests need every file to exist and to detect
 * the same format. Their segments are concatenated per channel index, with frame byte positions,
 * and optionally timestamps, shifted to line up. A null parse outcome is turned into an error
 * result before callers see it.
 */
using System.Collections.Immutable;
using System.IO;
using System.IO.Compression;

using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Telemetry;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;

// ReSharper disable InconsistentNaming
// ReSharper disable LocalizableElement

namespace INPUT.Lib.CalreroParser;

public class CalreroParser : ICalreroParser
{
    private FileList.ITempFileManager _tempFileManager;
    private ITelemetry _telemetryService;
    private IMergeStreamsService _mergeStreams;
    private IFormatDetector _formatDetector;
    private ILogger<CalreroParser> _logger;
    /// <summary>
    /// Holds one random subdirectory of the temp directory, fixed for the life of the instance.
    /// Merge moves every merged file into it.
    /// </summary>
    private readonly DirectoryInfo _Conversions;

    public CalreroParser(
        FileList.ITempFileManager tempFileManager,
        ITelemetry telemetryService,
        IMergeStreamsService mergeStreamsService,
        IFormatDetector formatDetector,
        ILogger<CalreroParser> logger)
    {
        _tempFileManager = tempFileManager;
        _telemetryService = telemetryService;
        _mergeStreams = mergeStreamsService;
        _formatDetector = formatDetector;
        _logger = logger;
        // Computed once here, so every Merge on this instance moves its output into the same
        // directory.
        _Conversions = new DirectoryInfo(_tempFileManager.GetTempDirectory()).NewRandomDirectory();
    }

    /// <summary>
    /// Reports only whether the detector recognises the input. Nothing is parsed, so the result is
    /// either NotDetected or Success.
    /// </summary>
    public CalreroParseResult.ParseResultStatus Detect(BaseFileInputNodeData baseFileInputNodeData)
    {
        var detectedFormat = _formatDetector.DetectFormat(baseFileInputNodeData);
        if (detectedFormat == null)
        {
            return CalreroParseResult.ParseResultStatus.NotDetected;
        }

        return CalreroParseResult.ParseResultStatus.Success;
    }

    public async Task<CalreroParseResult?> Parse(ParserMergeRequest request, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        using var activity = CctvActivity.StartActivity();
        // The lambda returns null when ParseRequest yields null (for example no nodes, or a failed
        // multi-file merge). Merge ignores a null result, and the ?? below then replaces it with
        // an error result.
        return await _tempFileManager.DoInTempDirectory(
                   async tempDirectory =>
                   {
                       var result = await ParseRequest(request, progress, tempDirectory, cancellationToken).ConfigureAwait(false);
                       await Merge(result, progress, cancellationToken).ConfigureAwait(false);
                       return result;
                   }, _logger).ConfigureAwait(false) ??
               // Treat 'null' as error, so as to signal individual merge failure
               Error(request);
    }

    /// <summary>
    /// Splits one parsed result into several results, each holding at most two segments paired by
    /// PairStreams. Each result is merged separately, so callers get one merged file per pair
    /// rather than one for the whole input.
    /// </summary>
    public async Task<IReadOnlyList<CalreroParseResult>> ParseSplit(ParserMergeRequest request, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        var results = await _tempFileManager.DoInTempDirectory(
            async tempDirectory =>
            {
                var result  = (await ParseRequest(request, progress, tempDirectory, cancellationToken).ConfigureAwait(false)) ?? Error(request);
                // An undetected result, or one whose merged file is the original file itself, is
                // returned unsplit and unmerged. Merge would skip it anyway.
                if (result is { Detected: false } || string.Equals(result.MergedFile, result.OriginalFile, StringComparison.OrdinalIgnoreCase))
                {
                    // return error list
                    return new List<CalreroParseResult>(1) { result };
                }

                // With no segments there is nothing to pair, so the whole result is merged once
                // and returned alone.
                if (result is { ParsedSegments.Count: 0 })
                {
                    await Merge(result, progress, cancellationToken).ConfigureAwait(false);
                    return new List<CalreroParseResult>(1) { result };
                }

                var pairedSegments = new HashSet<CalreroParsedSegment>();
                // Each pair becomes a new result that copies the detection info, with zero, one or
                // two segments depending on which pair items are null. Segments used here are
                // collected so they can be taken out of the original result afterwards.
                var pairedResults = result.ParsedSegments.PairStreams()
                    .Select(
                        pair =>
                        {
                            var newParseResult = new CalreroParseResult(result.OriginalFile, result.Parser)
                                                 {
                                                     Detected       = true, DetectedFormat = result.DetectedFormat
                                                   , ParsedSegments = pair.Item1 == null!
                                                       ? pair.Item2 == null!
                                                             ? []
                                                             : [pair.Item2]
                                                       : pair.Item2 == null!
                                                           ? [pair.Item1]
                                                           : [pair.Item1, pair.Item2]
                                                 };
                            pairedSegments.AddRange(newParseResult.ParsedSegments);
                            return newParseResult;
                        }).ToList();
                // Whatever PairStreams left unpaired stays in the original result. That result is
                // appended as one more output only if it still has segments.
                result.ParsedSegments.RemoveRange(pairedSegments.ToList());
                if (result.ParsedSegments.Count > 0)
                {
                    pairedResults.Add(result);
                }

                // SelectAwait runs Merge on one result at a time, in list order, so merges of the
                // split results do not overlap.
                return await pairedResults.ToAsyncEnumerable()
                                          .SelectAwait(async parseResult =>
                                                       {
                                                           await Merge(parseResult, progress, cancellationToken).ConfigureAwait(false);
                                                           return parseResult;
                                                       })
                                          .ToListAsync(cancellationToken).ConfigureAwait(false);
            }, _logger).ConfigureAwait(false);

        // A null or empty list becomes a single error result, and each undetected entry is swapped
        // for an error result built from the request. Callers therefore always get at least one
        // item.
        return results is { Count: not 0 }
                   ? [.. results.Select(pairedResult => pairedResult is { Detected: true }
                                                            ? pairedResult
                                                            : Error(request))]
                   : [Error(request)];
    }

    /// <summary>
    /// Dispatches on node count: no nodes yields null, exactly one node is parsed directly, and two
    /// or more go to the concatenating Parse overload.
    /// </summary>
    private async Task<CalreroParseResult?> ParseRequest(ParserMergeRequest request, IProgress<ProcessingProgress>? progress, DirectoryInfo tempDirectory, CancellationToken cancellationToken)
    {
        using var activity = CctvActivity.StartActivity();
        return request is { Nodes: [] }
                   ? null
                   : request is { Nodes: [{ } fileInputNodeData] }
                       ? await ParseFile(fileInputNodeData, tempDirectory, progress, cancellationToken).ConfigureAwait(false)
                       : await Parse(request, tempDirectory, progress, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The error keeps the first node's OriginalFilePath when there is one. If there are no nodes
    /// or that path is null, a new GUID string is used so the result still has a non-empty name.
    /// </summary>
    private static CalreroParseResult Error(ParserMergeRequest request) => new(request.Nodes is [{ OriginalFilePath: {} path }, ..] ? path : Guid.NewGuid().ToString())
                                                                         {
                                                                             Detected = false, Status = CalreroParseResult.ParseResultStatus.ErrorEncountered
                                                                         };

    /// <summary>
    /// Produces the final MergedFile for a detected result: the streams are merged if needed, then
    /// the file is relocated into _Conversions and the new path is stored.
    /// </summary>
    private async Task Merge(CalreroParseResult? result, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        // An undetected result needs no merge, and neither does one whose merged file is the
        // original file. Moving the latter would relocate the user's input file.
        if (result is not { Detected: true } || string.Equals(result.MergedFile, result.OriginalFile, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        using var activity = CctvActivity.StartActivity();
        {
            // MergeStreams is asked for output only when no merged file exists yet. The switch
            // below rechecks MergedFile, so the method just returns if it is still null
            // afterwards.
            if (result.MergedFile == null)
            {
                await _mergeStreams.MergeStreams(result, progress, cancellationToken).ConfigureAwait(false);
            }

            string? covertFile;
            switch (result.MergedFile)
            {
                case not null:
                {
                    // Create is called before the move because File.Move needs the destination
                    // directory to exist. The file keeps its name, for example a merged file named
                    // a.mp4 ends up at _Conversions/a.mp4.
                    _Conversions.Create();
                    var target = Path.Combine(_Conversions.FullName, Path.GetFileName(result.MergedFile));
                    File.Move(result.MergedFile, target);
                    covertFile = target;

                    break;
                }
                default:
                    return;
            }

            if (covertFile is not null)
            {
                result.MergedFile = covertFile;
            }
        }
    }

    /// <summary>
    /// Concatenates several inputs of one format into a single result whose segment i is the
    /// concatenation of segment i from each file, in request order. Null means the inputs cannot be
    /// combined.
    /// </summary>
    private async Task<CalreroParseResult?> Parse(ParserMergeRequest request, DirectoryInfo tempDirectory, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        // all paths must exist
        if (request.Nodes.Any(file => !PathHelper.TryGetInfo(file.FilePath, out _)))
        {
            _logger.LogInformation("All file paths for a merge parse must exist.");
            return null;
        }

        // The first node's format becomes the reference that every other node must match through
        // Equals.
        var detectedFormat = _formatDetector.DetectFormat(request.Nodes[0]);
        if (detectedFormat == null)
        {
            return null;
        }

        // A single node whose format differs, or is undetected, rejects the whole request.
        if (request.Nodes.Skip(1).Any(file => !detectedFormat.Equals(_formatDetector.DetectFormat(file))))
        {
            return null;
        }

        // parse all files in the request
        var results = new CalreroParseResult[request.Nodes.Count];
        // send other files in sequence to getting results in the same sequence
        try
        {
            // Files are parsed concurrently, but each writes to its own index in results, so input
            // order is kept. Only index 0 drops leading P-frames, because later files are appended
            // after earlier ones.
            await Parallel.ForEachAsync(
                request.Nodes.Select(
                    (file, index) => (file, index: index)),
                cancellationToken,
                async (ctx, innerCancellationToken) =>
                {
                    results [ctx.index] = await Parse(ctx.file, detectedFormat, tempDirectory, progress, ctx.index == 0, innerCancellationToken).ConfigureAwait(false);
                }).ConfigureAwait(false);

            // return if no success or counts differ
            if (!results[0].Detected ||
                results.Select(static r => r.ParsedSegments.Count)
                       .Distinct()
                       .Count() != 1)
            {
                // Segments are matched by index across files, so every file must yield the same
                // segment count. Each successful parse sorted its segments, so index i refers to
                // the same sorted position in every file.
                return null;
            }

            // create a result to hold merged results
            var mergedResult = new CalreroParseResult(results[0].OriginalFile, results[0].Parser)
                               {
                                   Detected       = true, DetectedFormat = results[0].DetectedFormat
                                 ,
                               };

            // create a directory to put the merged streams
            var directory = new DirectoryInfo(_tempFileManager.GetTempDirectory()).NewRandomDirectory();

            // for each file set (i.e., cctv channels) merge in order
            await Parallel.ForEachAsync(
                Enumerable.Range(0, results[0].ParsedSegments.Count),
                async (i, innerCancellationToken) =>
                {
                    // Segments with a blank FileLocation are left out of both the concatenation
                    // and the frame adjustment, so segments[0] is the first file that has data for
                    // this index.
                    var segments = results
                                  .Select(r => r.ParsedSegments[i])
                                  .Where(static s => !string.IsNullOrWhiteSpace(s.FileLocation))
                                  .ToList();

                    // concatenate the merged file and move to the define names
                    var concatenatedOutput = await segments.Select(static s => new FileInfo(s.FileLocation))
                                                        .Concatenate(innerCancellationToken).ConfigureAwait(false);
                    // The concatenated file goes into a fresh random directory under the temp
                    // root, not into tempDirectory.
                    concatenatedOutput!.MoveTo(Path.Combine(directory.FullName, concatenatedOutput.Name));

                    // update all the frames' ticks to align with the merged file
                    // make sure ticks don't overlap!!!!
                    {
                        // segmentPosition is the total byte length of the earlier segments. Adding
                        // it to each frame's BytePosition maps positions into the concatenated
                        // file; for example, after a 1000-byte first segment, byte 40 of the
                        // second becomes 1040.
                        var segmentPosition = 0L;
                        for (var si = 0; si < segments.Count; si++)
                        {
                            innerCancellationToken.ThrowIfCancellationRequested();
                            var segment = segments[si];
                            // When MaintainTimes is true (or request is null), or for the first
                            // segment, the offset is null and times stay as they are. Otherwise
                            // each segment is shifted so its first timestamp lands one second
                            // after the previous segment's last one. For example, previous last
                            // 10:00:30 and current first 09:00:00 give an offset of 01:00:31, so
                            // the current segment starts at 10:00:31.
                            var duration = request is not { MaintainTimes: false } || si == 0
                                               ? null
                                               : (LastDate(segments[si - 1]) - (FirstDate(segment) - TimeSpan.FromSeconds(1)));
                            // The previous segment was already shifted in the last loop pass, so
                            // offsets chain across segments. If either date is null, the
                            // subtraction is null and the offset falls back to zero.
                            var offset = duration ?? TimeSpan.Zero;
                            segment.Frames
                                   .ForEach(f =>
                                            {
                                                innerCancellationToken.ThrowIfCancellationRequested();
                                                f.Timestamp += offset;
                                                f.BytePosition += segmentPosition;
                                            });
                            // The byte length is added only after this segment's frames are
                            // adjusted, so each segment is offset by the sizes of the segments
                            // before it and never by its own.
                            segmentPosition += new FileInfo(segment.FileLocation).Length;
                        }
                    }

                    // populate the result
                    lock (mergedResult.ParsedSegments)
                    {
                        // Channel iterations run in parallel and share ParsedSegments, so
                        // additions are locked. Metadata comes from the first contributing
                        // segment, and HasAddedNullFrames is set if any part had it.
                        mergedResult.ParsedSegments.Add(
                            new()
                            {
                                ChannelName       = segments[0].ChannelName
                              , FileLocation      = concatenatedOutput.FullName
                              , Frames            = [.. segments.SelectMany(static s => s.Frames)]
                              , FramesPerSecond   = segments[0].FramesPerSecond
                              , HasAddedNullFrames= segments.Any(static s => s.HasAddedNullFrames)
                              , InputTimeBase     = segments[0].InputTimeBase
                              , SegmentType       = segments[0].SegmentType
                            });
                    }

                    return;
                }).ConfigureAwait(false);

            // Sorting restores a stable segment order, because the parallel loop adds segments in
            // completion order.
            mergedResult.SortSegments();

            return mergedResult;
        }
        catch (IOException ioException)
        {
            // Only IOException is turned into a null result; other exceptions, including
            // cancellation, propagate.
            _logger.LogError(ioException, "Failed merging aceformats.");
            return null;
        }
    }

    /// <summary>
    /// Exposes raw segments for one file. Any status other than Success yields an empty array, so
    /// callers never see partial segments.
    /// </summary>
    public async Task<IReadOnlyList<CalreroParsedSegment>> ParseSegments(BaseFileInputNodeData fileInputNodeData, DirectoryInfo tempDirectory, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        var result = await ParseFile(fileInputNodeData, tempDirectory, progress, cancellationToken).ConfigureAwait(false);
        return result.Status == CalreroParseResult.ParseResultStatus.Success ? result.ParsedSegments : Array.Empty<CalreroParsedSegment>();
    }

    /// <summary>
    /// Gives an ErrorEncountered result named after FilePath when the path cannot be resolved or no
    /// format is detected. Only a detected format is reported to telemetry.
    /// </summary>
    private async Task<CalreroParseResult> ParseFile(BaseFileInputNodeData fileInputNodeData, DirectoryInfo tempDirectory, IProgress<ProcessingProgress>? progress, CancellationToken cancellationToken)
    {
        if (PathHelper.TryGetInfo(fileInputNodeData.FilePath, out _))
        {
            var detectedFormat = _formatDetector.DetectFormat(fileInputNodeData);
            if (detectedFormat != null)
            {
                // parse the file
                _telemetryService.TrackEvent("Ace Format Detected", null, detectedFormat.Name);

                // A single file is always its own first file, so leading P-frames are dropped.
                return await Parse(fileInputNodeData, detectedFormat, tempDirectory, progress, true, cancellationToken).ConfigureAwait(false);
            }
        }

        // return an error
        return new CalreroParseResult(fileInputNodeData.FilePath)
               {
                   Status = CalreroParseResult.ParseResultStatus.ErrorEncountered
               };
    }

    /// <summary>
    /// Runs a format parser and marks its result. Only a Success result gets Detected, the format
    /// name and sorted segments; other statuses are returned as the parser produced them.
    /// </summary>
    private async Task<CalreroParseResult> Parse(BaseFileInputNodeData fileInputNodeData, IFormat format, DirectoryInfo tempDirectory, IProgress<ProcessingProgress>? progress, bool dropLeadingPFrames, CancellationToken cancellationToken)
    {
        var startTime = DateTime.Now;
        _logger.LogInformation("CalreroParser Detected Format {format} for {file}", format.Name, fileInputNodeData.FilePath);

        // construct options used for carving video/audio and other frame information
        var options = new FormatCarvingOptions(tempDirectory)
                      {
                          DropLeadingPFrames = dropLeadingPFrames, Progress = progress, Cancellation = cancellationToken
                      };

        // carve the file, removing non-video/audio codecs
        var result = await Task.Factory.StartNew(() => format.Parse(fileInputNodeData, options), cancellationToken,
                                                 TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap().ConfigureAwait(false);
        // Unwrap flattens the task returned by format.Parse, so result is the parser's final
        // output. LongRunning asks the scheduler for a dedicated thread for this possibly lengthy
        // call.
        if (result.Status == CalreroParseResult.ParseResultStatus.Success)
        {
            result.Detected       = true;
            result.DetectedFormat = format.Name;
            result.SortSegments();
        }

        // Elapsed time is wall-clock DateTime.Now, so it is logged for information only and is not
        // an exact measure.
        var elapsed = (DateTime.Now - startTime);
        _logger.LogInformation("{parser} parsing took {elapsed}", format.Name, elapsed);

        return result;
    }

    /// <summary>
    /// Returns the first frame timestamp that has a value, skipping null ones. It is null when no
    /// frame has a timestamp, which leaves the concatenation offset at zero.
    /// </summary>
    internal static DateTime? FirstDate(CalreroParsedSegment segment) => segment.Frames.Select(static x => x.Timestamp).FirstOrDefault(x => x.HasValue);
    /// <summary>
    /// Returns the last non-null frame timestamp, or null when no frame has one.
    /// </summary>
    internal static DateTime? LastDate(CalreroParsedSegment segment) => segment.Frames.Select(static x => x.Timestamp).LastOrDefault(x => x.HasValue);
}
