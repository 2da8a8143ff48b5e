/*
 * Groups View Commander recordings and extracts their video frames into one temporary file.
 * Supports and Parse accept only node data whose aggregate info is marked ViewCommander and has at
 * least one related path. Aggregate(FileInfo) requires the file's .idx and .iva counterparts to
 * exist, checks the .iva against two byte identifiers, and records that .iva as the related file.
 * Aggregate(DirectoryInfo) applies this to each .iva found in a directory. Parse runs each
 * existing related .iva through the frame processor with the "iva_archive" format and appends
 * every frame's bytes to the output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using System.Threading.Tasks;

namespace INPUT.Lib.CalreroParser.Parsers.ViewCommander;

public class ViewCommanderAggregate(
    IFileFormatCollection formatCollection,
    IFrameProcessor frameProcessor
    ) : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "View Commander";

    /// <summary>
    /// A null node data gives false through the null-conditional access, and an empty related list
    /// is rejected as well as a null one.
    /// </summary>
    public bool Supports(BaseFileInputNodeData nodeData) =>
        nodeData?.AggregateInfo is { MediaType: AggregateMediaType.ViewCommander } info
        && info.RelatedFiles is not null
        && info.RelatedFiles.Count != 0;

    /// <summary>
    /// Validate looks for this six-byte run within the range (0, 60) of the .iva before checking
    /// Identifier2.
    /// </summary>
    private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[] {
        0x20, 0x20, 0x20, 0x20, 0x20, 0x20,
    };

    private static ReadOnlyMemory<byte> Identifier2 { get; } = new byte[] {
        0xff, 0xd8, 0xff, 0xe0, 0x00, 0x10, 0x4a, 0x46, 0x49, 0x46,
    };

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Repeats the Supports conditions but throws, so Parse cannot be called directly on
        // unsupported node data.
        if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.ViewCommander } info }
            || info.RelatedFiles is not { Count: not 0 } related)
        {
            throw new ArgumentException($"The node data is not a {Name} aggregate.", nameof(nodeData));
        }

        var formatPattern = formatCollection.GetNamedFormat("iva_archive");
        if (formatPattern is null)
        {
            throw new InvalidOperationException("Could not find iva_archive.aceformat.");
        }

        // The output stream stays open until Parse returns, and the segment points at this file's
        // full path.
        var output = options.TemporaryDirectory.NewRandomFile();
        using var outputStream = output.Create();

        var segment = new CalreroParsedSegment
        {
            FileLocation = output.FullName,
            SegmentType = CalreroParsedSegmentType.Video,
        };

        // Related paths that no longer exist or lack a .iva extension, compared
        // case-insensitively, are skipped without error.
        foreach (var path in related.Where(x => File.Exists(x.Path) && Path.GetExtension(x.Path).Equals(".iva", StringComparison.OrdinalIgnoreCase)).ToList())
        {
            var file = new FileInfo(path.Path);
            using var iva = file.OpenRead();
            foreach (var frame in frameProcessor.Process(iva, formatPattern, options.Cancellation).ToList())
            {
                // The frame indicator's function reads the timestamp from the open .iva. If the
                // result's text parses as a long, it is taken as Unix seconds: 86400 becomes one
                // day after the epoch, in UTC.
                var frameTimestamp = frame.FrameIndicator?.VariableBFunction.Invoke.Invoke(iva, frame);
                if (frameTimestamp is not null
                    && long.TryParse(frameTimestamp.ToString(), out var frameTimestampLong))
                {
                    frame.Timestamp = DateTimeOffset.FromUnixTimeSeconds(frameTimestampLong).UtcDateTime;
                }

                // The output offset is recorded before copying, so frames of 100 and 250 bytes get
                // positions 0 and 100.
                frame.BytePosition = outputStream.Position;
                segment.Frames.Add(frame);
                iva.CopyTo(outputStream, frame.StartOfVideo.Value, frame.FrameLength.Value);
            }
        }

        // Success is returned even when no .iva matched and the segment has no frames.
        return new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = [segment],
        };
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related) => new(
        source.FullName,
        AggregateMediaType.ViewCommander,
        related.Select(x => new RelatedPath(x.FullName))
    );

    /// <summary>
    /// NotNullWhen lets callers use the file without a further null check once this returns true.
    /// </summary>
    internal static bool IsExisting([NotNullWhen(true)] FileInfo? file) => file is not null && file.Exists;

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        bool Validate(FileInfo file)
        {
            using var stream = file.OpenRead();
            if (!stream.ContainsPattern(Identifier1.Span, (0, 60)))
            {
                return false;
            }
            return stream.ContainsPattern(Identifier2.Span, (100, 200));
        }

        var index = file.WithExtension(".idx");
        var iva = file.WithExtension(".iva");
        // The existence checks short-circuit ahead of Validate, so Validate only opens an .iva
        // that exists.
        if (!IsExisting(iva) ||
            !IsExisting(index) ||
            !Validate(iva))
        {
            return null;
        }

        // Only the .iva is listed as related. The .idx just has to exist.
        var source = Aggregate(file, related: [iva]);
        return source;
    }

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Candidates that fail Aggregate(FileInfo) come back as null and are dropped by OfType.
        var files = directory.Search("*.iva")
            .Select(Aggregate)
            .OfType<AggregatedFileInfo>()
            .SelectMany(x => x.AggregatedFilePaths)
            .Select(x => new FileInfo(x.Path))
            .ToList();

        if (files.Count == 0)
        {
            yield break;
        }

        // At most one aggregate is produced per directory, keyed by the directory's full path.
        yield return new AggregatedFileInfo(
            directory.FullName,
            AggregateMediaType.ViewCommander,
            (IEnumerable<RelatedPath>)[]
        );
    }
}
