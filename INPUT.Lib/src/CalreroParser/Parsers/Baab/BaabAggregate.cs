/*
 * Recognises recordings stored as a .index file and a .h264 data file sharing a base name, and
 * splits them into media segments. Aggregate finds such pairs and records their paths as one Baab
 * aggregate. Parse later regroups those paths by base name, parses each index, and copies every
 * indexed chunk out of the data file. Chunks starting with a NAL indicator go to a raw video file
 * and the rest to a WAV file, each created in the temporary directory and listing one frame per
 * chunk.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Baab;

public class BaabAggregate : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "Baab";

    /// <summary>
    /// Same test as the guard in Parse; a null node or an aggregate with no related files gives
    /// false.
    /// </summary>
    public bool Supports(BaseFileInputNodeData nodeData)
    {
        if (nodeData?.AggregateInfo is { MediaType: AggregateMediaType.Baab, RelatedFiles: { Count: > 0 } })
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each .index file found is passed to the single-file Aggregate, and the paths of all accepted
    /// pairs go into one aggregate rooted at the directory; with none accepted, nothing is yielded.
    /// </summary>
    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        var indexFiles = directory.Search("*.index", true).Select(Aggregate).OfType<AggregatedFileInfo>();
        var sourceFiles = indexFiles.SelectMany(x => x.AggregatedFilePaths).Select(x => new FileInfo(x.Path)).ToList();
        if (sourceFiles.Count == 0)
        {
            yield break;
        }
        yield return Aggregate(directory, sourceFiles);
    }

    [SuppressMessage("ReSharper", "ConvertClosureToMethodGroup")]
    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        bool Validate(FileInfo f)
        {
            using (var stream = f.OpenRead())
            {
                return CustomParserHelpers.MatchesPattern(stream, BaabIndex.Signature);
            }
        }
        // The pair is accepted only if both sibling files exist and the index starts with the
        // signature; otherwise null.
        var indexFile = file.WithExtension("index");
        var dataFile = file.WithExtension("h264");
        if (!IsValid(indexFile) || !IsValid(dataFile) || !Validate(indexFile))
        {
            return null;
        }
        return Aggregate(file, new[] { indexFile, dataFile }.Where(IsValid));
    }

    [SuppressMessage("ReSharper", "ConvertClosureToMethodGroup")]
    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
    {
        return new AggregatedFileInfo(source.FullName, AggregateMediaType.Baab, related.Select(x => new RelatedPath(x.FullName)));
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData?.AggregateInfo is not { MediaType: AggregateMediaType.Baab, RelatedFiles: { Count: > 0 } relatedFiles })
        {
            throw new ArgumentException("The node data is not an " + Name + " aggregate.", nameof(nodeData));
        }
        // Paths missing on disk are dropped, and the rest are grouped by base name ignoring case,
        // so CAM1.index and cam1.h264 form one group; groups run in name order.
        var results = relatedFiles.Where(x => File.Exists(x.Path))
            .GroupBy(x => Path.GetFileNameWithoutExtension(x.Path), StringComparer.OrdinalIgnoreCase)
            .OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
            .SelectMany(x => Segments(x, options, options.Cancellation))
            .ToList();
        // Always marked Success; a group lacking a pair just adds no segments.
        var parseResult = new CalreroParseResult(nodeData.OriginalFilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = results,
        };
        return Task.FromResult(parseResult);
    }

    private static BaabIndex Index(FileInfo file)
    {
        using (var indexStream = file.OpenRead())
        {
            return BaabIndex.Parse(indexStream);
        }
    }

    private static IEnumerable<CalreroParsedSegment> Segments(
        IGrouping<string, RelatedPath> group,
        FormatCarvingOptions options,
        CancellationToken cancellationToken
    )
    {
        // A group with two paths of the same extension makes ToDictionary throw; without both
        // .index and .h264 the group yields nothing.
        var paths = group.ToDictionary(f => Path.GetExtension(f.Path), f => new FileInfo(f.Path), StringComparer.OrdinalIgnoreCase);
        if (!paths.TryGetValue(".index", out var indexFile) || !paths.TryGetValue(".h264", out var dataFile))
        {
            return [];
        }
        var index = Index(indexFile);
        // Video chunks are recognised by a 0x00 byte followed by NalHeader.Indicator, so the
        // pattern is one byte longer than the indicator.
        var indicator = new byte[1 + NalHeader.Indicator.Span.Length];
        var i = 0;
        indicator[i] = 0x00;
        i++;
        NalHeader.Indicator.Span.CopyTo(indicator.AsSpan().Slice(i, NalHeader.Indicator.Span.Length));
        i += NalHeader.Indicator.Span.Length;
        Memory<byte> pattern = indicator;
        using (var dataStream = dataFile.OpenRead())
        {
            // One segment and writer per type, created on first use, so all audio chunks of a
            // group append to one file and all video chunks to another.
            ConcurrentDictionary<CalreroParsedSegmentType, (CalreroParsedSegment Segment, BinaryWriter Writer)> dataFiles = new();
            try
            {
                foreach (var (_, chunk) in index.Chunks)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    CalreroParsedSegmentType type = CustomParserHelpers.MatchesPattern(dataStream, pattern, chunk.Offset)
                        ? CalreroParsedSegmentType.Video
                        : CalreroParsedSegmentType.Audio;
                    var (segment, writer) = dataFiles.GetOrAdd(type, t =>
                    {
                        var file = options.TemporaryDirectory.NewRandomFile();
                        var fileStream = file.OpenWrite();
                        // Audio passes through a WaveStreamWriter with a fixed WavHeader; video
                        // bytes are written unchanged.
                        BinaryWriter w = t == CalreroParsedSegmentType.Audio
                            ? new WaveStreamWriter(
                                fileStream,
                                new WavHeader(WavFormat.AdpcmMs, 1, 8000, 8),
                                false
                            )
                            : new BinaryWriter(fileStream);
                        return (new CalreroParsedSegment { SegmentType = type, FileLocation = file.FullName }, w);
                    });
                    // BytePosition is read before writing, so it marks where this chunk starts in
                    // the output file, while OriginalOffset keeps its place in the .h264 file.
                    segment.Frames.Add(new CalreroParsedFrame
                    {
                        OriginalOffset = chunk.Offset,
                        BytePosition = writer.BaseStream.Position,
                        Timestamp = chunk.Timestamp,
                    });
                    foreach (var slice in dataStream.ReadSlice(chunk.Offset, chunk.Length))
                    {
                        writer.Write(slice.Span);
                    }
                }
                // The finally block disposes every writer before the caller reads these segments,
                // including when cancellation or a read error ends the loop early.
                return dataFiles.Values.Select(x => x.Segment);
            }
            finally
            {
                dataFiles.Values.ForEach(x => x.Writer.Dispose());
            }
        }
    }

    internal static bool IsValid([NotNullWhen(true)] FileInfo? file)
    {
        return file != null && file.Exists;
    }
}
