/*
 * Detects Cryptovision .nve video files by two text markers and carves their frames into
 * per-stream video segments. Directory scanning validates every .nve file and reports them
 * together as one opaque aggregate. Per-file aggregation links a file to itself only when its name
 * fits a two-part underscore pattern. Parse runs the injected frame processor over each existing
 * related file with the cryptovision_nve format. It routes each frame, by its stream index, into a
 * temporary output file that stays open across all input files until the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Cryptovision;

public class CryptovisionParser(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "Cryptovision";

    /// <summary>
    /// Unlike the ClickIt check, only the media type is tested here. Parse additionally requires at
    /// least one related file and throws otherwise.
    /// </summary>
    public bool Supports(BaseFileInputNodeData nodeData)
    {
        return nodeData?.AggregateInfo is { MediaType: AggregateMediaType.Cryptovision };
    }

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Each .nve found is validated through the per-file Aggregate, and the related paths of
        // the successful ones are collected. A valid file whose name fails the two-part rule
        // therefore contributes nothing.
        var files = directory.Search("*.nve", true).Select(Aggregate).OfType<AggregatedFileInfo>()
            .SelectMany(x => x.AggregatedFilePaths).Select(x => new FileInfo(x.Path)).ToList();

        if (files.Count == 0)
        {
            yield break;
        }

        // One aggregate covers the whole directory. It is marked opaque and lists every collected
        // video file in AggregatedFilePaths, while its related-path argument is empty.
        yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.Cryptovision,
            Array.Empty<RelatedPath>())
        {
            IsOpaqueFormat = true,
            AggregatedFilePaths = files.Select(x => new RelatedPath(x.FullName)).ToList()
        };
    }

    private static ReadOnlyMemory<byte> Identifier1 { get; } = "EVideoDataBlock"u8.ToArray();

    private static ReadOnlyMemory<byte> Identifier2 { get; } = "VideoDataBlock.MetadataChunk"u8.ToArray();

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        var videoFile = file.WithExtension(".nve");

        if (!IsFile(videoFile) || !ValidateVideoFile(videoFile))
        {
            return null;
        }

        return Aggregate(file, new[] { videoFile });
    }

    private static bool ValidateVideoFile(FileInfo videoFile)
    {
        using var stream = videoFile.OpenRead();
        // Both markers must match, the first at offset 22 and the second at offset 347.
        return stream.MatchesPattern(Identifier1, 22) && stream.MatchesPattern(Identifier2, 347);
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source,
        IEnumerable<FileInfo> related)
    {
        // A name without an underscore has no incident number, so no related file matches it.
        string? incidentNumber = Path.GetFileNameWithoutExtension(source.Name).Split('_').ElementAtOrDefault(1);

        // A related file is kept only when its base name has exactly two underscore-separated
        // parts and the second part equals the source's. For example, a source and video named
        // "cam_42" keep the file, while "cam_42_b" gives an empty list.
        var filtered = related
            .Where(f => Path.GetFileNameWithoutExtension(f.Name).Split('_') is { Length: 2 } parts
                        && parts[1] == incidentNumber)
            .Select(x => new RelatedPath(x.FullName));

        return new AggregatedFileInfo(source.FullName, AggregateMediaType.Cryptovision, filtered.ToArray());
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.Cryptovision, RelatedFiles.Count: > 0 } })
        {
            throw new ArgumentException($"The node data is not a {Name} aggregate.", nameof(nodeData));
        }

        var aggregate = nodeData.AggregateInfo;
        var videoFileFormat = formatCollection.GetNamedFormat("cryptovision_nve");

        if (videoFileFormat is null)
        {
            throw new InvalidOperationException("Could not find cryptovision_nve.aceformat.");
        }

        // Entries are keyed by frame stream index, so frames of one stream from several input
        // files land in the same segment and output file.
        var videoSegments = new Dictionary<int, CryptovisionSegmentData>();
        var calreroSegments = new List<CalreroParsedSegment>();

        foreach (var relatedPath in aggregate.RelatedFiles.Where(x => File.Exists(x.Path)))
        {
            var file = new FileInfo(relatedPath.Path);

            using var inputStream = file.OpenRead();
            var frames = frameProcessor.Process(inputStream, videoFileFormat, options.Cancellation).ToList();

            foreach (var matchedFormat in frames)
            {
                // The first frame seen for a stream index creates that stream's output file and
                // segment. The segment takes its channel name from that frame and gets a fixed
                // rate of 25 frames per second.
                if (!videoSegments.ContainsKey(matchedFormat.StreamIndex))
                {
                    var outputFile = options.TemporaryDirectory.NewRandomFile();
                    var outputStream = outputFile.Create();

                    var segment = new CalreroParsedSegment
                    {
                        FileLocation = outputFile.FullName,
                        SegmentType = CalreroParsedSegmentType.Video,
                        FramesPerSecond = 25,
                        ChannelName = matchedFormat.ChannelName
                    };

                    calreroSegments.Add(segment);

                    videoSegments[matchedFormat.StreamIndex] = new CryptovisionSegmentData
                    {
                        Segment = segment,
                        Output = outputStream
                    };
                }

                videoSegments[matchedFormat.StreamIndex].Input = inputStream;
                videoSegments[matchedFormat.StreamIndex].Segment!.Frames.Add(matchedFormat);
                // Copies FrameLength bytes from the current input, starting at the frame's
                // BytePosition, into that stream's output.
                inputStream.CopyTo(videoSegments[matchedFormat.StreamIndex].Output!, matchedFormat.BytePosition,
                    matchedFormat.FrameLength!.Value);
            }
        }

        // Output streams stay open through the loop so that later input files can append to them.
        // They are closed only here, once every input has been processed.
        foreach (var outputStream in videoSegments.Values)
        {
            outputStream.Output?.Dispose();
        }

        return new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = calreroSegments
        };
    }

    internal static bool IsFile([NotNullWhen(true)] FileInfo? file)
    {
        return file is { Exists: true };
    }
}
