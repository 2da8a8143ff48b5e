/*
 * Detects and parses ClickIt recordings, where each recording is a video file paired with a
 * same-named .ctf index file. Directory scanning and per-file aggregation check the signatures of
 * both files before anything is reported. Parse takes the related paths of an aggregate and groups
 * them by camera using their underscore-separated file names. It writes one video segment per
 * camera into a temporary file. Within a camera, video files are handled in ascending order of
 * their numeric name part, frames are carved by the injected frame processor with the clickit_m4v
 * format, timestamps come from the matching index, and each frame gets a stream index derived from
 * the camera key.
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

namespace INPUT.Lib.CalreroParser.Parsers.ClickIt;

public class ClickItAggregate(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "ClickIt";


    /// <summary>
    /// Accepts only ClickIt aggregates that carry at least one related file, so a node with an
    /// empty related list is rejected even when the media type matches.
    /// </summary>
    public bool Supports(BaseFileInputNodeData nodeData)
    {
        return nodeData is { AggregateInfo: { MediaType: AggregateMediaType.ClickIt } aggregateInfo }
               && aggregateInfo.RelatedFiles is { Count: > 0 };
    }

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Each .ctf found goes through the per-file Aggregate, which drops recordings without a
        // valid .m4v and .ctf pair. The resulting list is used only to decide whether anything was
        // found.
        var files = directory.Search("*.ctf", true).Select(Aggregate).OfType<AggregatedFileInfo>()
            .SelectMany(x => x.AggregatedFilePaths).Select(x => new FileInfo(x.Path)).ToList();

        if (files.Count == 0)
        {
            yield break;
        }

        // At most one aggregate is yielded for the whole directory, and its related-path list is
        // empty.
        yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.ClickIt,
            Array.Empty<RelatedPath>());
    }

    private static ReadOnlyMemory<byte> H264Identifier { get; } = new byte[] { 0x00, 0x00, 0x00, 0x01, 0x67 };

    private static ReadOnlyMemory<byte> H264FisheyeIdentifier { get; } =
        new byte[] { 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB };

    private static ReadOnlyMemory<byte> Mpeg4Identifier { get; } = new byte[] { 0x00, 0x00, 0x01, 0xB0 };

    private static ReadOnlyMemory<byte> IntelMpeg4Identifier { get; } = "Intel(R) MPEG-4 encoder"u8.ToArray();

    private static ReadOnlyMemory<byte> IndexIdentifier { get; } = new byte[]
    {
        0x00, 0xC5, 0x12, 0x46, 0x51, 0x2E, 0xD1, 0x46, 0xA1, 0x1B, 0xCF, 0x77, 0x3B, 0x34, 0xCF, 0x5A, 0x05, 0x1B
    };

    private static ReadOnlyMemory<byte> NullBytes { get; } = new byte[16];

    /// <summary>
    /// Both paths are derived from the given file by swapping the extension, so either file of a
    /// pair can be passed in. The video is checked before the index, and a missing or invalid file
    /// of either kind returns null.
    /// </summary>
    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        var indexFile = file.WithExtension(".ctf");
        var videoFile = file.WithExtension(".m4v");

        if (!IsFile(videoFile) || !Validate(videoFile))
        {
            return null;
        }

        if (!IsFile(indexFile) || !ValidateIndexFile(indexFile))
        {
            return null;
        }

        return Aggregate(file, new[] { videoFile, indexFile });
    }

    /// <summary>
    /// Accepts three header layouts. The first two have the H.264 pattern at offset 0, plus either
    /// the null block at offset 35 or the fisheye marker at offset 31. The third has the MPEG-4
    /// pattern at offset 0 and the Intel encoder string at offset 35.
    /// </summary>
    private static bool Validate(FileInfo file)
    {
        using var stream = file.OpenRead();

        return stream.MatchesPattern(H264Identifier, 0) && stream.MatchesPattern(NullBytes, 35) ||
               stream.MatchesPattern(H264Identifier, 0) && stream.MatchesPattern(H264FisheyeIdentifier, 31) ||
               stream.MatchesPattern(Mpeg4Identifier, 0) && stream.MatchesPattern(IntelMpeg4Identifier, 35);
    }

    internal static bool ValidateIndexFile(FileInfo file)
    {
        using var stream = file.OpenRead();

        return stream.MatchesPattern(IndexIdentifier, 0);
    }

    internal static bool IsFile([NotNullWhen(true)] FileInfo? file)
    {
        return file is { Exists: true };
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source,
        IEnumerable<FileInfo> related)
    {
        return new AggregatedFileInfo(source.FullName, AggregateMediaType.ClickIt,
            related.Select(x => new RelatedPath(x.FullName)));
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.ClickIt, RelatedFiles.Count: > 0 } })
        {
            throw new ArgumentException($"The node data is not a {Name} aggregate.", nameof(nodeData));
        }

        var aggregate = nodeData.AggregateInfo;
        var videoFileFormat = formatCollection.GetNamedFormat("clickit_m4v");

        if (videoFileFormat == null)
        {
            throw new InvalidOperationException("Could not find clickit_m4v.aceformat.");
        }

        var cameraFiles = GenerateCameraFilesDict(aggregate.RelatedFiles);
        var segments = new List<CalreroParsedSegment>();

        // Each camera key gets its own temporary output file and segment, and the using
        // declaration closes that file at the end of the iteration.
        foreach (var key in cameraFiles.Keys)
        {
            var outputFile = options.TemporaryDirectory.NewRandomFile();

            using var outputStream = outputFile.Create();

            var segment = new CalreroParsedSegment { FileLocation = outputFile.FullName, SegmentType = CalreroParsedSegmentType.Video, ChannelName = key };

            // Only .m4v paths are carved here. The group is already sorted by its numeric name
            // part, so frames are appended in that order.
            foreach (var relatedPath in cameraFiles[key].Where(p => string.Equals(Path.GetExtension(p.Path), ".m4v", StringComparison.OrdinalIgnoreCase)))
            {
                var file = new FileInfo(relatedPath.Path);
                using var inputStream = file.OpenRead();

                var frames = frameProcessor.Process(inputStream, videoFileFormat, options.Cancellation).ToList();

                var videoFilename = Path.GetFileNameWithoutExtension(file.FullName);
                // The index is the .ctf in the same camera group with the same base name. Without
                // one, the frames keep whatever timestamps the processor gave them.
                var index = cameraFiles[key].FirstOrDefault(p => string.Equals(Path.GetFileNameWithoutExtension(p.Path), videoFilename, StringComparison.OrdinalIgnoreCase) &&
                                                                 string.Equals(Path.GetExtension(p.Path), ".ctf", StringComparison.OrdinalIgnoreCase));

                if (index is not null)
                {
                    ClickItIndex.AssignTimestamps(frames, index);
                }

                foreach (var frame in frames)
                {
                    // A decimal key such as "3" is used directly as the stream index, and any
                    // other key goes through AssignStreamIndex.
                    if (int.TryParse(key, out int parsedKey))
                    {
                        frame.StreamIndex = parsedKey;
                    }
                    else
                    {
                        AssignStreamIndex(frame, key, cameraFiles);
                    }

                    segment.Frames.Add(frame);
                    // The frame's WriteInsertBytes output is written before its payload. The
                    // payload is then copied from the StartOfVideo position for FrameLength bytes.
                    // Both values must have been set by the frame processor, or the null-forgiving
                    // Value access throws.
                    frame.WriteInsertBytes(inputStream, outputStream);
                    inputStream.CopyTo(outputStream, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
                }
            }

            segments.Add(segment);
        }

        return new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments
        };
    }

    /// <summary>
    /// Groups existing related files by the second underscore-separated part of their base name,
    /// then sorts each group by the third part read as an integer. For example, "cam_2_0010_x.m4v"
    /// and "cam_2_0003_x.ctf" both go under key "2", in the order 0003 then 0010. Names with fewer
    /// than four parts are skipped.
    /// </summary>
    private static Dictionary<string, List<RelatedPath>> GenerateCameraFilesDict(IReadOnlyList<RelatedPath> related)
    {
        var result = new Dictionary<string, List<RelatedPath>>();

        foreach (var path in related.Where(x => File.Exists(x.Path)))
        {
            var parts = Path.GetFileNameWithoutExtension(path.Path).Split('_');
            if (parts.Length < 4)
            {
                continue;
            }

            var key = parts[1];
            // The parsed value is discarded. The call makes a name whose third part is not an
            // integer throw a FormatException while grouping, so such a name never reaches the
            // sort below.
            _ = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);

            if (!result.ContainsKey(key))
            {
                result[key] = new List<RelatedPath>();
            }

            result[key].Add(path);
        }
        // The keys are copied with ToList so that each value can be replaced while iterating.
        foreach (var key in result.Keys.ToList())
        {
            result[key] = result[key].OrderBy(path =>
            {
                string fileName = Path.GetFileNameWithoutExtension(path.Path);
                string[] parts = fileName.Split('_');
                return int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
            }).ToList();
        }

        return result;
    }

    /// <summary>
    /// A key that is not decimal may still be hexadecimal: "1F" gives 31, which is used unless a
    /// camera key "31" already exists. Otherwise the lowest non-negative integer that is not itself
    /// a key is used. For example, keys "0", "1" and "cam" give 2.
    /// </summary>
    private static void AssignStreamIndex(CalreroParsedFrame frame, string key, Dictionary<string, List<RelatedPath>> cameraFiles)
    {
        if (int.TryParse(key, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var parsedKey)
            && !cameraFiles.ContainsKey(parsedKey.ToString(System.Globalization.CultureInfo.InvariantCulture)))
        {
            frame.StreamIndex = parsedKey;
            return;
        }

        int keyLong = FindAvailableStreamIndex(cameraFiles);
        frame.StreamIndex = keyLong;
    }

    private static int FindAvailableStreamIndex(Dictionary<string, List<RelatedPath>> dict)
    {
        int key = 0;
        while (dict.ContainsKey(key.ToString(System.Globalization.CultureInfo.InvariantCulture)))
        {
            key++;
        }
        return key;
    }
}
