/*
 * Finds exported recordings laid out as EXPORT-numbered folders whose eight-character subfolders
 * hold a signed .dbf index and .xi1 data files, and turns each export folder into one video
 * segment. Aggregate(DirectoryInfo) scans a tree, checking candidate indexes through
 * Aggregate(FileInfo), and yields one opaque aggregate listing the export folders. Parse opens
 * each related path as an export folder, reads its .info and subfolder indexes, and has
 * ParseSegment copy every indexed frame into one temporary file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Bvms;

public partial class BvmsAggregate : IAggregateFormat, IDirectoryFormat, IFormat
{
    [GeneratedRegex("^EXPORT\\d+$", RegexOptions.IgnoreCase)]
    private static partial Regex ExportFolderRegex();

    [GeneratedRegex("^[A-Za-z0-9]{8}$")]
    private static partial Regex VideoFolderRegex();

    /// <summary>
    /// Also accepts a hyphen-and-digits suffix, so Parse reads folders that the eight-character
    /// scan in Aggregate skips.
    /// </summary>
    [GeneratedRegex("^[A-Za-z0-9]{8}(-\\d+)?$")]
    private static partial Regex DataFolderRegex();
    
    public bool Supports(BaseFileInputNodeData nodeData)
    {
        // False for a null node; true only for a Bvms aggregate with at least one related file.
        return nodeData?.AggregateInfo is
               {
                   MediaType: AggregateMediaType.Bvms,
                   RelatedFiles.Count: > 0,
               };
    }

    public string Name { get; } = "Bvms";

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // DistinctBy keeps only the first folder seen for each name, so a second EXPORT1 elsewhere
        // in the tree is left out.
        var databaseFolders = directory
            .EnumerateDirectories("*", SearchOption.AllDirectories)
            .Where(d => ExportFolderRegex().IsMatch(d.Name))
            .DistinctBy(d => d.Name)
            .OrderBy(d => d.Name)
            .ToList();

        // OfType drops the index files that Aggregate(FileInfo) rejected.
        var aggregatedFiles = databaseFolders
            .SelectMany(d => d.EnumerateDirectories())
            .Where(d => VideoFolderRegex().IsMatch(d.Name))
            .SelectMany(d => d.Search("*.dbf"))
            .Select(Aggregate)
            .OfType<AggregatedFileInfo>()
            .ToList();
        
        // Parse throws without an .info file, so nothing is yielded unless some export folder has
        // one.
        if (aggregatedFiles.Count == 0 || !databaseFolders.SelectMany(f => f.Search("*.info")).Any())
        {
            yield break;
        }
        
        // The related list is empty; the export folders travel in AggregatedFilePaths.
        yield return new(directory.FullName, AggregateMediaType.Bvms, [])
        {
            IsOpaqueFormat = true,
            AggregatedFilePaths = databaseFolders.Select(x => new RelatedPath(x.FullName)).ToList(),
        };
    }

    /// <summary>
    /// Returns null unless the .dbf exists, an .xi1 file sits beside it, and the .dbf starts with
    /// the index signature.
    /// </summary>
    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        bool Validate(FileInfo f)
        {
            using var stream = f.OpenRead();
            return stream.MatchesPattern(BvmsIndex.Signature.Span);
        }

        var directory = file.Directory;
        var dbf = file.WithExtension(".dbf");
        var xis = directory
            .Search("*.xi1")
            .ToList();

        if (!IsExistingFile(dbf))
        {
            return default;
        }
        
        if (!xis.Any())
        {
            return default;
        }
        
        if (!Validate(dbf))
        {
            return default;
        }
        
        foreach (var xi in xis)
        {
            // Returns on the first pass, so only the first .xi1 file is related.
            return Aggregate(file, new[] { xi }.Where(IsExistingFile));
        }

        return default;
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
    {
        return new(
            source.FullName,
            AggregateMediaType.Bvms,
            related.Select(x => new RelatedPath(x.FullName))
        );
    }

    internal static bool IsExistingFile([NotNullWhen(true)] FileInfo? file)
    {
        return file is { Exists: true };
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Each related path must be an export folder directory.
        if (nodeData?.AggregateInfo is not { MediaType: AggregateMediaType.Bvms, RelatedFiles: [_, ..] paths })
        {
            throw new ArgumentException("The node data is not a " + this.Name + " aggregate.", nameof(nodeData));
        }
        
        var segments = new List<CalreroParsedSegment>();
        
        foreach (var relatedPath in paths)
        {
            options.Cancellation.ThrowIfCancellationRequested();

            var directory = new DirectoryInfo(relatedPath.Path);
            var filteredSubfolders = directory
                .EnumerateDirectories()
                .Where(d => DataFolderRegex().IsMatch(d.Name))
                .OrderBy(d => d.Name)
                .ToList();

            // Keyed by subfolder name, each value pairing that subfolder's parsed index with its
            // .xi1 files.
            var videoStreams = new Dictionary<string, (BvmsIndex, IEnumerable<FileInfo>)>();

            // Only the first .info is read; its UtcOffset shifts index timestamps and its
            // ChannelName labels the segment. If it is missing, this throws.
            var info = Info(directory.Search("*.info").FirstOrDefault()
                            ?? throw new InvalidOperationException("Could not find the info file."));
            
            foreach (var subfolder in filteredSubfolders)
            {
                options.Cancellation.ThrowIfCancellationRequested();
                var index = Index(
                    subfolder.Search("*.dbf").FirstOrDefault()
                            ?? throw new InvalidOperationException("Could not find the index file."),
                    info.UtcOffset);
                
                var parts = subfolder.Search("*.xi1");

                videoStreams[subfolder.Name] = (index, parts);
            }

            var segment = ParseSegment(videoStreams, options, info.ChannelName);
            segments.Add(segment);
        }

        // The work is synchronous, so an already completed task is returned.
        return Task.FromResult<CalreroParseResult>(new(nodeData.OriginalFilePath!)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments,
        });
    }

    /// <summary>
    /// Replaces each 4-byte length prefix, and detects data files that are already start-code
    /// delimited.
    /// </summary>
    private static readonly ReadOnlyMemory<byte> StartCode = new byte[] { 0x00, 0x00, 0x00, 0x01 };
    
    private static BvmsIndex Index(FileInfo file, int utcOffset)
    {
        using var read = file.OpenRead();
        return BvmsIndex.Parse(read, utcOffset);
    }

    private static BvmsInfo Info(FileInfo file)
    {
        using var read = file.OpenRead();
        return BvmsInfo.Parse(read);
    }

    private static bool IsStartCodeDelimited(FileStream stream)
    {
        // ReadExactly throws on files under four bytes; the caller must seek back afterwards.
        Span<byte> buffer = stackalloc byte[4];
        stream.ReadExactly(buffer);
        return buffer.SequenceEqual(StartCode.Span);
    }

    private static CalreroParsedSegment ParseSegment(Dictionary<string, (BvmsIndex, IEnumerable<FileInfo>)> videoStreamDict,
        FormatCarvingOptions options, string? channelName)
    {
        var segment = new CalreroParsedSegment()
        {
            SegmentType = CalreroParsedSegmentType.Video,
            FileLocation = options.TemporaryDirectory.NewRandomFile().FullName,
            ChannelName = channelName,
        };

        // Disposal on return flushes and closes the output file.
        using var writer = new BinaryWriter(new FileStream(segment.FileLocation, FileMode.Create, FileAccess.Write));
        
        foreach (var (_, (index, streams)) in videoStreamDict)
        {
            // The nth .xi1 file is read with the nth group, so a subfolder needs at least as many
            // groups as files.
            var frameGroups = index.GetFrameGroups();
            var frameGroupIndex = 0;
            foreach (var stream in streams)
            {
                var frames = frameGroups[frameGroupIndex];
                using var read = stream.OpenRead();
                using var reader = new BigEndianReader(read, Encoding.ASCII, true);
                var isStartCodeDelimited = IsStartCodeDelimited(read);
                // Undo the four bytes the start-code check consumed.
                read.Position = 0;
                foreach (var frame in frames.OrderBy(static c => c.Offset))
                {
                    ReadOnlySpan<byte> header = default;
                    var headerLength = isStartCodeDelimited ? 0 : (uint)header.Length;
                    if (!isStartCodeDelimited)
                    {
                        header = ReadFrameHeader(reader, frame);
                        headerLength = (uint)header.Length;
                    }
                    
                    // BytePosition is read before the header is written; FrameLength stays the
                    // indexed length because each 4-byte prefix becomes a 4-byte start code,
                    // keeping the size.
                    segment.Frames.Add(new CalreroParsedFrame()
                    {
                        Timestamp = frame.Timestamp,
                        OriginalOffset = frame.Offset,
                        BytePosition = writer.BaseStream.Position,
                        FrameLength = (uint)frame.Length,
                        ChannelName = segment.ChannelName,
                    });
                    
                    if (!isStartCodeDelimited)
                        writer.Write(header);
                    
                    // Skips bytes already written as header. Example: a 24-byte header with
                    // sections of 16 and 84 bytes skips the first whole (skip 24 to 8) and writes
                    // 76 bytes of the second, 100 in all.
                    var skip = (int)headerLength;
                    foreach (var section in read.ReadSlice(frame.Offset, frame.Length))
                    {
                        var take = Math.Min(skip, section.Span.Length);
                        writer.Write(section.Span[take..]);
                        skip -= take;
                    }
                }

                frameGroupIndex++;
            }
        }

        return segment;
    }

    /// <summary>
    /// Reads the length-prefixed units at the start of a frame, stopping at the end of the frame or at a unit
    /// whose masked tag is in the stop set, and returns them with a start code in place of each length prefix.
    /// </summary>
    private static ReadOnlySpan<byte> ReadFrameHeader(BigEndianReader reader, BvmsFrame frame)
    {
        reader.BaseStream.Position = frame.Offset;

        var tags = new HashSet<byte> { 0x21, 0x61, 0x65, 0x25, 0x26 };
        var pieces = new List<(int Length, byte Tag, long Offset)>();
        // Clamped so no unit claims bytes past the end of the file.
        var frameEnd = Math.Min(frame.Offset + frame.Length, reader.BaseStream.Length);
        while (reader.BaseStream.Position < frame.Offset + frame.Length)
        {
            // Unit data, tag byte first, follows a 4-byte big-endian length.
            var dataStart = reader.BaseStream.Position + 4;
            
            var length = reader.ReadInt32();
            // A prefix that ends the file leaves no tag byte to read.
            if (reader.BaseStream.Position >= reader.BaseStream.Length)
                break;
            
            var tag = reader.ReadByte();
            if (tags.Contains((byte)(tag & 0x1F)))
                break;
            
            // A unit with a negative length, or one running past the frame end, is left out and
            // ends the header.
            if (length < 0 || dataStart + length > frameEnd)
                break;
            
            pieces.Add((length, tag, dataStart));
            
            reader.BaseStream.Position = dataStart + length;
        }

        // Example: units of 20 and 72 bytes in a 100-byte frame give (4+20) + (4+72) = 100 bytes.
        using var output = SpanOwner<byte>.Allocate(pieces.Sum(static p => 4 + p.Length));
        var index = 0;
        foreach (var (length, _, offset) in pieces)
        {
            StartCode.Span.CopyTo(output.Span.Slice(index, 4));
            index += 4;
            // Unit bytes are re-read from the source rather than kept during the scan.
            reader.BaseStream.Position = offset;
            reader.Read(output.Span.Slice(index, length));
            index += length;
        }
        
        // ToArray copies the bytes out because the pooled buffer returns to the pool when output
        // is disposed.
        return output.Span.ToArray();
    }
}
