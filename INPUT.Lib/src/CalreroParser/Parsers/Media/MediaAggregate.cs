/*
 * Recognizes a folder holding .media files, a .bin file and a .info file that starts with the
 * Identifier1 bytes, and merges them into one opaque media aggregate. The directory-level
 * Aggregate checks candidates by running the per-file Aggregate on each .bin file. Parse later
 * runs every .media file of the aggregate through the frame processor. It appends audio frames to
 * one temporary file and video frames to another, recording where each frame lands.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;

namespace INPUT.Lib.CalreroParser.Parsers.Media;

public class MediaAggregate : IAggregateFormat, IDirectoryFormat
{
    /// <summary>
    /// Compared against the start of the .info file by Validate.
    /// </summary>
    private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[]
    {
        0x7B, // {
        0x0A,
        0x09, // \t
        0x22, // "
        0x76, // v
        0x65, // e
        0x72, // r
        0x73, // s
        0x69, // i
        0x6F, // o
        0x6E, // n
        0x22, // "
        0x3A  // :
    };

    private readonly IFileFormatCollection _FormatCollection;
    private readonly IFrameProcessor _FrameProcessor;

    public string Name { get; }

    public MediaAggregate(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    {
        _FormatCollection = formatCollection;
        _FrameProcessor = frameProcessor;
        Name = "Media Aggregate";
    }

    public bool Supports(BaseFileInputNodeData nodeData)
        => nodeData?.AggregateInfo is { MediaType: AggregateMediaType.Media };

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Each .bin file is checked through the per-file Aggregate, and the folders of the related
        // files it returns are searched for a .info file; the whole directory yields one
        // aggregate, or none when nothing matched.
        var files = directory.Search("*.bin").Select(Aggregate).OfType<AggregatedFileInfo>()
            .SelectMany(x => x.AggregatedFilePaths).Select(x => new FileInfo(x.Path)).ToList();
        var infoPath = files.SelectMany(f => f.Directory!.Search("*.info")).FirstOrDefault();
        if (files.Count == 0 || infoPath is null)
        {
            yield break;
        }

        yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.Media)
        {
            IsOpaqueFormat = true
        };
    }

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        var directory = file.Directory!;
        var infoPath = directory.Search("*.info").FirstOrDefault();
        var binPath = directory.Search("*.bin").FirstOrDefault();
        var matches = directory.Search("*.media").ToList();

        // All four checks must hold; the first .info and the first .bin found are used, and the
        // .info must start with Identifier1.
        if (matches.Any() && FileExists(binPath) && FileExists(infoPath) && Validate(infoPath))
        {
            foreach (var match in matches)
            {
                // Returns on the first .media match with every .media file of the folder plus
                // the .bin file, with duplicates by full path removed.
                return Aggregate(file, matches.Append(binPath).Where(FileExists).DistinctBy(f => f.FullName));
            }
        }

        return null;

        bool Validate(FileInfo file)
        {
            using var stream = file.OpenRead();
            return stream.MatchesPattern(Identifier1);
        }
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
    {
        return new AggregatedFileInfo(source.FullName, AggregateMediaType.Media,
            related.Select(x => new RelatedPath(x.FullName))
                .ToArray());
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Requires a Media aggregate with at least one related file, otherwise throws
        // ArgumentException.
        if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.Media, RelatedFiles.Count: > 0 } mediaData })
        {
            throw new ArgumentException("The node data is not a " + Name + " aggregate.", nameof(nodeData));
        }

        // Audio frames are found with the media_lar format, which must be registered in the
        // collection.
        var audioParser = _FormatCollection.GetNamedFormat("media_lar")
            ?? throw new InvalidOperationException("Could not find media_lar.aceformat.");
        var videoFile = options.TemporaryDirectory.NewRandomFile();
        var audioFile = options.TemporaryDirectory.NewRandomFile();
        using var videoStream = videoFile.Create();
        using var audioStream = audioFile.Create();
        var videoSegment = new CalreroParsedSegment { FileLocation = videoFile.FullName, SegmentType = CalreroParsedSegmentType.Video };
        var audioSegment = new CalreroParsedSegment { FileLocation = audioFile.FullName, SegmentType = CalreroParsedSegmentType.Audio };
        // Only existing .media files are parsed, with the extension compared case-insensitively;
        // the .bin and any other related file are skipped.
        var files = mediaData.RelatedFiles.Where(x => File.Exists(x.Path) && Path.GetExtension(x.Path).Equals(".media", StringComparison.OrdinalIgnoreCase)).ToList();

        var headerWritten = false;
        foreach (var relatedPath in files)
        {
            using var file = new FileInfo(relatedPath.Path).OpenRead();
            var frames = _FrameProcessor.Process(file, audioParser, options.Cancellation).ToList();
            // The header comes from the first audio frame carrying a PcmWavHeader, in whichever
            // file holds one first. The writer is disposed at once, before any frame data is
            // copied, and headerWritten stops a second header from being written.
            if (!headerWritten)
            {
                // Extract and write the wave audio header here.
                if (frames.FirstOrDefault(f => f.FrameType == CalreroParsedFrame.FrameTypes.Audio) is { WavHeaderData: PcmWavHeader header })
                {
                    using var waveStream = new WaveStreamWriter(audioStream, header, true);
                    headerWritten = true;
                }
            }

            foreach (var frame in frames)
            {
                if (frame.FrameType == CalreroParsedFrame.FrameTypes.Audio)
                {
                    // BytePosition is the offset in the merged output, taken before the copy, so
                    // each frame can be found in the new file; the copied range comes from
                    // StartOfVideo and FrameLength in the source.
                    frame.BytePosition = audioStream.Position;
                    audioSegment.Frames.Add(frame);
                    file.CopyTo(audioStream, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
                }
                else
                {
                    frame.BytePosition = videoStream.Position;
                    videoSegment.Frames.Add(frame);
                    file.CopyTo(videoStream, frame.StartOfVideo!.Value, frame.FrameLength!.Value);
                }
            }
        }

        // Both segments are returned, even when one of them received no frames.
        return new CalreroParseResult(nodeData.FilePath, null)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = [videoSegment, audioSegment]
        };
    }

    /// <summary>
    /// Returns false for null or missing files; NotNullWhen lets callers use the FileInfo without a
    /// null check after a true result.
    /// </summary>
    internal static bool FileExists([NotNullWhen(true)] FileInfo? file)
    {
        return file is { Exists: true };
    }
}
