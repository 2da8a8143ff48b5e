/*
 * Detects DVT files and converts each into one parsed segment. Supports checks a marker at the
 * start of the stream and requires the pointer at offset 1183 to lead to one of two 13-byte index
 * identifiers. It then looks for either of two further identifiers near the header. Parse finds
 * frames with the frame processor and the "dvt_bead" format and copies them into one temporary
 * file. When the index yields exactly one timestamp per frame, those timestamps are assigned to
 * the frames.
 */
using Norderio.Ffmpeg.Format;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using System.Buffers.Binary;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.DVT;

public class DVTParser : IFileFormat
{
    private IFileFormatCollection formatCollection;
    private IFrameProcessor frameProcessor;
    
    public DVTParser(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
    {
        this.formatCollection = formatCollection;
        this.frameProcessor = frameProcessor;
    }

    public string Name => "DVT";

    private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[]{0xEF, 0xBE, 0xAD, 0xDE};    // Header
    
    private static ReadOnlyMemory<byte> DvtIndexIdentifier { get; } = new byte[]{0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x07, 0xB5, 0x00, 0x00, 0x00, 0x00, 0x08};    // DVT Master Index
    private static ReadOnlyMemory<byte> DvtExportIdentifier { get; } = new byte[] {0x45, 0x78, 0x70, 0x6F, 0x72, 0x74};   // DVT Export

    private static ReadOnlyMemory<byte> DahuaIdentifier { get; } = new byte[] { 0x44, 0x61, 0x68, 0x75, 0x61 };    // Dahua 
    private static ReadOnlyMemory<byte> DahuaIndexIdentifier { get; } = new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x05, 0xA7, 0x00, 0x00, 0x00, 0x00, 0x08};    // Dahua Master Index

    public bool Supports(Stream stream)
    {
        if (!stream.MatchesPattern(Identifier1))
            return false;
        
        if (!IsDvtMasterIndex(stream))
            return false;

        // The first identifier must sit exactly at offset 873. Failing that, the second is
        // accepted anywhere in the 586..1182 range.
        if (stream.MatchesPattern(DvtExportIdentifier, 873))
            return true;

        return stream.ContainsPattern(DahuaIdentifier.Span ,(586, 1182));
    }
    
    /// <summary>
    /// Moves the stream position and does not restore it. On a stream shorter than 1191 bytes,
    /// ReadExactly throws EndOfStreamException instead of this returning false.
    /// </summary>
    private bool IsDvtMasterIndex(Stream stream)
    {
        stream.Position = 1183;
        
        Span<byte> buffer = stackalloc byte[8];
        stream.ReadExactly(buffer);
        
        long indexOffset = BinaryPrimitives.ReadInt64LittleEndian(buffer);

        // Keeps the 13-byte read inside the stream. For a 10,000-byte file, the offset must be 1
        // to 9,986.
        if (indexOffset <= 0 || indexOffset >= stream.Length - 13)
            return false;

        stream.Position = indexOffset;

        Span<byte> identifierBuffer = stackalloc byte[13];
        stream.ReadExactly(identifierBuffer);
        
        return identifierBuffer.SequenceEqual(DvtIndexIdentifier.Span) || identifierBuffer.SequenceEqual(DahuaIndexIdentifier.Span);
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var systemInfo) || systemInfo is not FileInfo fileInfo || !fileInfo.Exists)
            throw new InvalidOperationException($"{Name} cannot convert {nodeData.FilePath}");

        using var stream = fileInfo.OpenRead();

        var fileFormat = formatCollection.GetNamedFormat("dvt_bead");

        if (fileFormat is null)
            throw new InvalidOperationException("Could not find dvt_bead.aceformat.");

        List<DateTime> dvtIndex;
        
        // DVTIndex.Parse already wraps its own failures, so the resulting exception nests both
        // messages.
        try
        {
            dvtIndex = DVTIndex.Parse(stream);
        }
        catch (Exception exception)
        {
            throw new InvalidOperationException("Failed to retrieve timestamp list.", exception);
        }
        
        var frames = frameProcessor.Process(stream, fileFormat, options.Cancellation).ToList();
        var segmentFile = options.TemporaryDirectory.NewRandomFile();

        using var segmentStream = segmentFile.Create();

        // Timestamps are matched to frames by position only when the counts are equal. Otherwise
        // each frame keeps whatever Timestamp the frame processor set.
        bool usingIndex = frames.Count == dvtIndex.Count;
        
        for (int i = 0; i < frames.Count; i++)
        {
            if (usingIndex)
                frames[i].Timestamp = dvtIndex[i];

            // Each frame is written as its insert bytes followed by its raw bytes copied from the
            // source, so the segment file holds the frames back to back in processor order.
            // FrameLength must be set.
            frames[i].WriteInsertBytes(stream, segmentStream);
            
            stream.CopyTo(segmentStream, frames[i].BytePosition, frames[i].FrameLength!.Value);
        }
        
        // First throws when no frame has FrameTypeShort "I", which includes the case where no
        // frames were found.
        var segment = new CalreroParsedSegment
        {
            Frames = frames,
            FileLocation = segmentFile.FullName,
            ChannelName = frames.First(f => f.FrameTypeShort == "I").ChannelName,
        };

        return new CalreroParseResult(fileInfo.FullName)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = new List<CalreroParsedSegment>(1){segment},
        };
    }
}
