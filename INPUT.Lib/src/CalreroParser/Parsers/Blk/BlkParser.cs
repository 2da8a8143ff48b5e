using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.Blk
{
    /// <summary>
    /// Reads a capture project. Each block it lists is parsed, the blocks are joined per channel
    /// into one video and one audio segment, and the results are labelled with device ids from the
    /// project.
    /// </summary>
    public class BlkParser : IDirectoryFormat
    {
        public BlkParser(IBlkAggregate blkAggregator, Lazy<IFileLoader> fileLoader, Lazy<ICalreroParser> calreroParser,
            ILogger<BlkParser> logger)
        {
            BlkAggregator = blkAggregator;
            this.BlkAudioHelper = new BlkAudioHelper(logger);
            FileLoader = fileLoader;
            this.CalreroParser = calreroParser;
            Logger = logger;
        }

        private IBlkAggregate BlkAggregator { get; }

        private BlkAudioHelper BlkAudioHelper { get; }

        private Lazy<IFileLoader> FileLoader { get; }

        private Lazy<ICalreroParser> CalreroParser { get; }

        private ILogger<BlkParser> Logger { get; }

        public string Name => "BlkAggregate";

        /// <summary>
        /// Accepts only Blk aggregates with at least one related file. A null node or null
        /// aggregate info gives false.
        /// </summary>
        public bool Supports(BaseFileInputNodeData nodeData)
        {
            var mediaType = nodeData?.AggregateInfo;
            if (mediaType == null)
                return false;
            if (mediaType.MediaType != AggregateMediaType.Blk)
                return false;

            if(mediaType.RelatedFiles == null)
                return false;

            if (mediaType.RelatedFiles.Count == 0)
                return false;

            return true;
        }

        public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        {
            var inputFile = nodeData.FilePath;
            var tempDirectory = options.TemporaryDirectory;

            // A folder is searched for its project .scp file. Any other path is read as the
            // project file itself.
            if (PathHelper.IsDirectory(inputFile))
                return await BlkAggregateDirectory(inputFile, tempDirectory, options.Cancellation).ConfigureAwait(false);

            return await ParseBlkXmlFile(inputFile, tempDirectory, options.Cancellation).ConfigureAwait(false);
        }

        private async Task<CalreroParseResult> ParseBlkXmlFile(string inputFile, DirectoryInfo tempDirectory,
            CancellationToken cancellationToken)
        {
            var project = Models.ProjectFile.Load(new FileInfo(inputFile));
            // Status stays ErrorEncountered when no blocks are found, and Detected is then false.
            var result = new CalreroParseResult(inputFile)
            {
                Status = CalreroParseResult.ParseResultStatus.ErrorEncountered
            };

            var allResults = new List<CalreroParsedSegment>();

            var blocks = BlkAggregator.EnumerateBlocks(new FileInfo(inputFile)).ToList();
            if (blocks != null && blocks.Count != 0)
            {
                // Load Progress Data
                var nodes = blocks.Select(x =>
                {
                    // mark as audio or video so that it's easier to find later
                    var dataType = x.StreamType == StreamTypes.Video ? NodeDataTypes.Video : NodeDataTypes.Audio;

                    // The channel becomes the node name, which is copied onto the parsed segment
                    // as its ChannelName. A null channel becomes an empty name.
                    return new FileInputNodeData(x, x.Channel ?? string.Empty, ForceInputCodec.Auto, null, dataType,
                        new Metadata(), x.Path, x.Path, InputNodeState.BeingInterrogated, 1, null);
                }).ToList();

                await FileLoader.Value.LoadNodeData(nodes, token: cancellationToken).ConfigureAwait(false);
                foreach (var node in nodes)
                {
                    // Parse the file using Calrero
                    var segments = await CalreroParser.Value.ParseSegments(node, tempDirectory, cancellationToken: cancellationToken).ConfigureAwait(false);
                    if (segments.Count == 0)
                    {
                        Logger.LogWarning("Could not parse block {FilePath}", node.FilePath);
                        continue;
                    }
                    // Only the first segment gets the node name. Any further segments keep the
                    // ChannelName the parser gave them and are still added.
                    if (segments.Count == 1)
                        segments[0].ChannelName = node.Name;
                    else if (segments.Count > 1)
                    {
                        Logger.LogWarning("Multiple segments ({SegmentCount}) Parsed for {FilePath}", segments.Count, node.FilePath);
                        segments[0].ChannelName = node.Name;
                    }

                    allResults.AddRange(segments);
                }

                var data = new List<IGrouping<string, CalreroParsedSegment>>();
                // All blocks of one channel fall into one group, so each channel ends up with at
                // most one video and one audio segment.
                data.AddRange(allResults.GroupBy(x => x.ChannelName));
                var segmentsGroupedByChannelName = new ReadOnlyCollection<IGrouping<string, CalreroParsedSegment>>(data);

                // Concatenate the video files
                var concatenatedVideoFiles = await ConcatenateParsedFiles(segmentsGroupedByChannelName, tempDirectory,
                    CalreroParsedSegmentType.Video, cancellationToken).ConfigureAwait(false);
                // Video segments are added before audio, so later code sees all video first.
                result.ParsedSegments.AddRange(concatenatedVideoFiles);

                // Concatenate the audio files
                var concatenatedAudioFiles = await ConcatenateParsedFiles(segmentsGroupedByChannelName, tempDirectory,
                    CalreroParsedSegmentType.Audio, cancellationToken).ConfigureAwait(false);
                result.ParsedSegments.AddRange(concatenatedAudioFiles);

                // Find Offline Camera Locations
                if (project.DeviceMappings.Count > 0 || project.Cameras.Any() || project.Microphones.Any())
                {
                    var pairings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var pair in project.DeviceMappings)
                    {
                        if (string.IsNullOrWhiteSpace(pair.DeviceA)
                            || string.IsNullOrWhiteSpace(pair.DeviceB))
                            continue;

                        // Stored both ways so an id is found whichever side of the mapping it sits
                        // on. A later mapping overwrites an earlier one for the same id.
                        pairings[pair.DeviceA] = pair.DeviceB;
                        pairings[pair.DeviceB] = pair.DeviceA;
                    }

                    var names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var offlineCamera in project.Cameras)
                    {
                        if (string.IsNullOrWhiteSpace(offlineCamera.Name)
                            || string.IsNullOrWhiteSpace(offlineCamera.DeviceId))
                            continue;

                        names[offlineCamera.Name] = offlineCamera.DeviceId!;
                    }

                    foreach (var microphone in project.Microphones)
                    {
                        if (string.IsNullOrWhiteSpace(microphone.Name)
                            || string.IsNullOrWhiteSpace(microphone.DeviceId))
                            continue;

                        // Microphones go in after cameras, so a microphone with the same name
                        // (case-insensitive) replaces the camera entry.
                        names[microphone.Name] = microphone.DeviceId;
                    }

                    foreach (var segment in result.ParsedSegments)
                    {
                        if (segment.ChannelName != null
                            && names.TryGetValue(segment.ChannelName, out var id))
                        {
                            // For audio, the pairing is looked up with the raw id, and only the
                            // result is normalized.
                            var cameraId = NormalizeBlkDeviceId(id);

                            // If We are find a  pairing for the audio source, then use that
                            // Otherwise, use the channel name as this is likely to be a camera already
                            segment.RecordingName =
                                segment.SegmentType == CalreroParsedSegmentType.Audio
                                && pairings.TryGetValue(id, out var other)
                                    ? NormalizeBlkDeviceId(other)
                                    : cameraId;
                        }
                    }
                }

                // This is reached whenever blocks were found, even if none of them produced
                // segments.
                result.Status = CalreroParseResult.ParseResultStatus.Success;
                result.Detected = true;
            }
            else
                result.Detected = false;

            return result;
        }


        /// <summary>
        /// Channels are processed in order of name. A channel whose join returns null is left out
        /// of the result.
        /// </summary>
        private async Task<ICollection<CalreroParsedSegment>> ConcatenateParsedFiles(
            IEnumerable<IGrouping<string, CalreroParsedSegment>> segmentsGroupedByChannelName, DirectoryInfo tempDirectory,
            CalreroParsedSegmentType segmentType, CancellationToken cancellationToken)
        {
            var concatenatedSegments = new List<CalreroParsedSegment>();

            // Group the segments by channel name
            foreach (var group in segmentsGroupedByChannelName.OrderBy(x => x.Key))
            {
                // Filter segments to audio or video
                var segments = group.Where(x => x.SegmentType == segmentType).ToList();
                if (segments.Count == 0)
                    continue;

                var concatenated = await ConcatenateSegments(tempDirectory, segments, cancellationToken).ConfigureAwait(false);
                if (concatenated != null)
                    concatenatedSegments.Add(concatenated);
            }

            return concatenatedSegments;
        }

        /// <summary>
        /// Joins one channel's segments of a single type into a new file in the temp folder.
        /// segments must not be empty, and the type and channel come from its first element.
        /// Returns null as soon as a segment file is missing.
        /// </summary>
        private async Task<CalreroParsedSegment?> ConcatenateSegments(DirectoryInfo tempDirectory, ICollection<CalreroParsedSegment> segments,
            CancellationToken cancellationToken)
        {
            var firstSegment = segments.First();
            var type = firstSegment.SegmentType;
            var channel = firstSegment.ChannelName;
            var path = tempDirectory.NewRandomFile().FullName;
            var concatenatedSegment = new CalreroParsedSegment
            {
                FileLocation = path,
                SegmentType = type,
                ChannelName = channel
            };

            // Iterate through the supplied segments, copying them to one big file so we have one video and one audio segment
            using var outputStream = File.OpenWrite(path);
            using var bw = new BinaryWriter(outputStream);

            // For video blocks, we have to strip out the duplicate first frame.
            // We dont know the frame rate of this thing, so we have to store the last frame timestamp, and compare it to the next one.
            // If they have the same timestamps, we strip it out of the list of frames.
            // If they dont, we include it.
            CalreroParsedSegment? previousVideoSegment = null;

            // For Audio, we need to trim the headers of each file and rebuild a cohesive header for a single file.
            var rootAudioHeader = new Models.AudioHeaderInfo();

            // Order by the start time of the file
            var orderedSegments = segments.OrderBy(x => x.StartTime).ToList();
            foreach (var segment in orderedSegments)
            {
                // Checked once per segment. The copy below also observes the token.
                cancellationToken.ThrowIfCancellationRequested();
                var segmentFilePath = segment.FileLocation;
                if (segmentFilePath == null || !File.Exists(segmentFilePath))
                    return null;

                // If the last frame time of last video segment is equal to the first frame time of this video segment, its a duplicate, trim it.
                var hasDuplicateVideoFrame = false;
                if (segment.SegmentType == CalreroParsedSegmentType.Video && previousVideoSegment != null)
                {
                    // Both segments need at least one frame, because Last and First throw on an
                    // empty list.
                    var previousFrameTime = previousVideoSegment.Frames.Last().Timestamp;
                    var currentFrameTime = segment.Frames.First().Timestamp;
                    // A frame counts as a duplicate when both timestamps are null or both are
                    // equal. One null and one set never counts. E.g. if the previous segment ends
                    // at 40.0 and this one starts at 40.0, this segment's first frame is dropped.
                    hasDuplicateVideoFrame =
                        !(previousFrameTime == null ^ currentFrameTime == null)
                        && (previousFrameTime == null
                            || previousFrameTime.Value == currentFrameTime!.Value);
                }

                // Updated after the comparison, so each video segment is checked against the one
                // just before it in start-time order.
                if (segment.SegmentType == CalreroParsedSegmentType.Video)
                    previousVideoSegment = segment;

                // If audio, Reset the header, rebuild a header to write in front of the combined concatenated audio data.
                if (segment.SegmentType == CalreroParsedSegmentType.Audio && segments.Count > 1 && ReferenceEquals(segment, orderedSegments[0]))
                {
                    // Rebuild audio header, we already munged it into the LibAV Args
                    rootAudioHeader = BlkAudioHelper.ConcatenateWAVHeader(segments);
                    if (rootAudioHeader.IsWavFormat)
                        BlkAudioHelper.WriteWavHeader(outputStream, rootAudioHeader);
                }

                using var inputStream = File.OpenRead(segmentFilePath);
                long toSkip = 0;
                if (hasDuplicateVideoFrame) // always stripping out the first frame
                    toSkip += segment.Frames.First().FrameLength.GetValueOrDefault();

                // If Audio, skip the header bytes as we wont use it
                if (segment.SegmentType is CalreroParsedSegmentType.Audio && rootAudioHeader.IsWavFormat)
                    toSkip = rootAudioHeader.HeaderLength;

                foreach (var frame in segment.Frames.Skip(hasDuplicateVideoFrame ? 1 : 0))
                {
                    // Offsets are shifted by what is already written, less the skipped bytes, so they
                    // point into the joined file. E.g. with 5,000 bytes written and none skipped, a
                    // frame at 200 moves to 5,200.
                    frame.BytePosition += outputStream.Position - toSkip;
                    concatenatedSegment.Frames.Add(frame);
                }

                inputStream.Seek(toSkip, SeekOrigin.Begin);
                await inputStream.CopyToAsync(outputStream, cancellationToken).ConfigureAwait(false);
                // Closed before the delete, as an open file cannot be deleted on Windows.
                inputStream.Dispose();
                // The per-block temp file is consumed here and is gone once its data is in the
                // joined file.
                File.Delete(segmentFilePath);
            }

            return concatenatedSegment;
        }

        private async Task<CalreroParseResult> BlkAggregateDirectory(string inputFile,
            DirectoryInfo tempDirectory, CancellationToken cancellationToken)
        {
            // Only the first existing project file is parsed, and the rest are not used. If there
            // is none, NotDetected is returned.
            var files = GetBlkProjectFileScpFiles(new DirectoryInfo(inputFile));
            foreach (var file in files)
            {
                // A file listed by the search can be gone by now. It is logged and skipped.
                if (!file.Exists)
                {
                    Logger.LogWarning("Could not find file {FileName}", file.FullName);
                    continue;
                }

                return await ParseBlkXmlFile(file.FullName, tempDirectory, cancellationToken).ConfigureAwait(false);
            }

            var result = new CalreroParseResult(inputFile)
            {
                Status = CalreroParseResult.ParseResultStatus.ErrorEncountered
            };
            result.Status = CalreroParseResult.ParseResultStatus.NotDetected;
            result.Detected = false;
            return result;
        }

        public static IEnumerable<FileInfo> GetBlkProjectFileScpFiles(DirectoryInfo directory)
        {
            // Blocks share the .scp extension, so only files whose XML lists at least one offline
            // source count as project files. The filter is lazy, so the loop in
            // BlkAggregateDirectory stops loading files after the first match.
            return directory.Search("*.scp", true)
                .Where(x => Models.ProjectFile.Load(x)?.OfflineSources?.Count > 0);
        }

        /// <summary>
        /// Any GUID form is rewritten as lowercase hyphenated text, e.g.
        /// "{4CF542C2-E095-4356-84ED-045B9A2E8C66}" becomes "4cf542c2-e095-4356-84ed-045b9a2e8c66".
        /// Other ids pass through unchanged.
        /// </summary>
        internal static string NormalizeBlkDeviceId(string id) =>
            Guid.TryParse(id, out var guid) ? guid.ToString("D") : id;
    }
}
