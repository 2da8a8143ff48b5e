/*
 * Wraps a FormatBuilder definition as a file format. Supports tests a stream against it, logs the
 * detection, and turns down inactive formats. Parse carves the file and then copies the format
 * notes and the UTC flag onto the node data. Carve takes frames from the injected frame processor.
 * It sends audio and video frames to one SegmentWriter per stream index and segment type, and
 * collects GPS locations per stream. At the end it completes all writers together and returns
 * ordered segments.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.RuleProcessors;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;

public sealed class AceFileFormat : IFileFormat
{
    private IFrameProcessor _frameProcessor;
    private ILogger<AceFileFormat> _logger;

    public AceFileFormat(FormatBuilder format, IFrameProcessor frameProcessor, ILogger<AceFileFormat> logger)
    {
        _frameProcessor = frameProcessor;
        _logger = logger;
        Format = format;
    }

    /// <summary>
    /// Names come from the first format identifier, or are empty when there is none.
    /// </summary>
    public string Name => Format.FormatIdentifiers.FirstOrDefault()?.FormatName ?? string.Empty;

    public FormatBuilder Format { get; }

    public override bool Equals(object? obj)
    {
        return obj is AceFileFormat other && Equals(other);
    }

    /// <summary>
    /// Equality and hashing use only Name, so two formats without identifiers (both named empty)
    /// are equal. A null argument compares false because Name is never null.
    /// </summary>
    public bool Equals(AceFileFormat? other)
    {
        return other?.Name == Name;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Name);
    }

    /// <summary>
    /// Any match that has an identifier is logged, inactive formats included, but the method
    /// returns true only for an active format. An inactive format is therefore reported but never
    /// chosen.
    /// </summary>
    public bool Supports(Stream stream)
    {
        var isFileMatched = Format.IsFileMatch(stream);

        if (isFileMatched)
        {
            var format = Format?.FormatIdentifiers?.Count >= 1 ? Format.FormatIdentifiers[0] : null;

            if (format is not null)
            {
                if (Format.IsInactive)
                {
                    _logger.LogInformation("*** INACTIVE FORMAT DETECTED: {FormatName} ({Date}) ***", format.FormatName, format.Date);
                }
                else
                {
                    _logger.LogInformation("Detected file format: {FormatName} ({Date})", format.FormatName, format.Date);
                }
            }
        }

        return isFileMatched && !Format.IsInactive;
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        var fileName = nodeData.FilePath;

        var result = await Carve(fileName, options).ConfigureAwait(false);

        var formatMessage = Format.AceFormatMessage;

        // Notes on the node data are overwritten only when the format has a non-empty message, so
        // existing notes survive otherwise.
        if (formatMessage is { Length: > 0 })
        {
            nodeData.FormatNotes = formatMessage;
        }

        nodeData.IsUtcDateTime = Format.IsUtcDateTime;

        return result;
    }

    public async Task<CalreroParseResult> Carve(string fileName, FormatCarvingOptions options)
    {
        var outputDirectory = options.TemporaryDirectory;
        _ = options.DropLeadingPFrames;

        var result = new CalreroParseResult(fileName, "Calrero");


        // A missing path, or one that resolves to a directory, yields ErrorEncountered without
        // throwing.
        if (PathHelper.TryGetInfo(fileName, out var info) is false || info is not FileInfo file)
        {
            result.Status = CalreroParseResult.ParseResultStatus.ErrorEncountered;

            return result;
        }

        try
        {
            using var stream = file.OpenRead();

            Dictionary<int, CalreroParsedGpsSegment> gpsSegments = [];

            // Each key holds one writer, so a file with video and audio on stream 0 gets two
            // writers.
            Dictionary<(int StreamIndex, CalreroParsedSegmentType SegmentType), SegmentWriter> writers = [];

            // One progress object with a fixed 0.5 fraction for this file is reported again after
            // every frame.
            var progressUpdate = new ProcessingProgress(new Dictionary<FileSystemInfo, double?>()
            {
                [file] = .5
            });

            foreach (var frame in _frameProcessor.Process(stream, Format, options.Cancellation))
            {
                var cancellation = options.Cancellation;
                cancellation.ThrowIfCancellationRequested();

                // Every type other than Audio or Gps, Unknown included, is treated as video.
                var frameType = frame.FrameType switch
                {
                    CalreroParsedFrame.FrameTypes.Audio => CalreroParsedSegmentType.Audio,
                    CalreroParsedFrame.FrameTypes.Gps => CalreroParsedSegmentType.Gps,
                    _ => CalreroParsedSegmentType.Video,
                };


                if (frameType == CalreroParsedSegmentType.Gps)
                {
                    // A GPS frame without a location is skipped, and the continue also skips the
                    // progress report for that frame.
                    if (frame.GpsFrame is not { } location)
                    {
                        continue;
                    }

                    if (!gpsSegments.TryGetValue(frame.StreamIndex, out var segment))
                    {
                        segment = gpsSegments[frame.StreamIndex] = new()
                        {
                            StreamId = frame.StreamIndex,
                        };
                    }


                    segment.GpsFrames.Add(location);
                }
                else
                {
                    var index = (frame.StreamIndex, frameType);
                    if (!writers.TryGetValue(index, out var writer))
                    {
                        // Writers are created on first use with the run options, and each one then
                        // reads its frames' bytes from the shared stream.
                        writer = writers[index] = new SegmentWriter(index.frameType, options);

                    }

                    await writer.AddAsync(stream, frame).ConfigureAwait(false);
                }

                options.Progress?.Report(progressUpdate);
            }

            // All writers are completed at the same time. Segments that got no frames are dropped,
            // and the rest are ordered by stream index and then video, audio, other.
            var completedWriters = await Task.WhenAll(writers.Values.Select(w => w.Complete())).ConfigureAwait(false);

            result.ParsedSegments.AddRange(completedWriters
                .Where(x => x.Frames.Count > 0)
                .OrderBy(x => x.StreamIndex)
                .ThenBy(x => x.SegmentType switch
            {
                CalreroParsedSegmentType.Video => 0,
                CalreroParsedSegmentType.Audio => 1,
                _ => 2
            }));

            result.ParsedGpsSegments.AddRange(gpsSegments.Values.OrderBy(x => x.StreamId));

            // GPS data alone does not count as success; without any audio or video segment the
            // status is NoMarkersFound.
            result.Status = result.ParsedSegments.Count > 0 ? CalreroParseResult.ParseResultStatus.CarvingSucceeded : CalreroParseResult.ParseResultStatus.NoMarkersFound;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error carving file");
            result.Status = CalreroParseResult.ParseResultStatus.ErrorEncountered;
        }
        finally
        {
            // The WAV header cache is cleared on every exit, whether the run succeeds, fails or is
            // cancelled.
            Expressions.ClearWavHeaderCache();
        }


        return result;
    }


    private class StreamGroup(int streamIndex) : List<CalreroParsedFrame>, IGrouping<int, CalreroParsedFrame>
    {
        public int Key { get; } = streamIndex;
    }
}
