/*
 * Parses one frame header and records where the frame's payload starts and how long it is, without
 * reading the payload itself.
 */
using System.Buffers.Binary;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.HighPerformance.Buffers;
using CommunityToolkit.HighPerformance.Streams;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public record CarbonFrame(long? Offset) : CarbonAtomBase<CarbonFrame>(Offset)
{
    protected override Type EqualityContract => typeof(CarbonFrame);
    public override uint FourCc => 0x30967575;
    
    private readonly DateTime? _timestamp;
    public DateTime? Timestamp
    {
        get => _timestamp;
        init => _timestamp = value;
    }

    private readonly long? _frameStart;
    public long? FrameStart
    {
        get => _frameStart;
        init => _frameStart = value;
    }

    private readonly long? _frameLength;

    public long? FrameLength
    {
        get => _frameLength;
        init => _frameLength = value;
    }

    protected override CarbonFrame Parse(BinaryReader reader)
    {
        using var buffer = SpanOwner<byte>.Allocate(0xFF);
        // The size byte counts five more bytes than the header read next, so 25 means 20 header
        // bytes; at most 250 are read, which fits the 255-byte buffer.
        var headerSize = reader.ReadByte() - 5;
        Guard.IsGreaterThanOrEqualTo(headerSize, 0);
        // Only the bytes actually read are kept, and at least 20 are needed for the fields read
        // below.
        var header = buffer.Span[..reader.Read(buffer.Span[..headerSize])];
        Guard.IsGreaterThanOrEqualTo(header.Length, 20);

        var chunkLength = BinaryPrimitives.ReadInt32LittleEndian(header[..4]);
        var end = reader.BaseStream.Position + chunkLength;
            
        var unknown1 = BinaryPrimitives.ReadUInt16LittleEndian(header[16..]);
            
        var unknown2 = BinaryPrimitives.ReadUInt16LittleEndian(header[18..]);
        // With unknown1 equal to 0xF0 nothing is skipped; otherwise unknown2 equal to 1 skips 32
        // bytes and any other value skips 16.
        var toSkip =
            unknown1 == 0xF0
                ? 0
                : unknown2 == 0x01
                    ? 32
                    : 16;
        reader.BaseStream.Position += toSkip;

        var dataStart = reader.BaseStream.Position;
        var dataLength = end - dataStart;
        
        // For example, Offset 1000, size byte 25 and chunk length 500 give end 1525; after
        // skipping 16 bytes the payload starts at 1041 with 484 bytes, and Length is 525.
        return this with
        {
            FrameStart = dataStart,
            FrameLength = dataLength,
            Length = end - Offset
        };
    }
}
