using System.IO;
using CommunityToolkit.HighPerformance.Helpers;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

/// <summary>
/// One frame record in a G64 container: a fixed header followed by data, with NextFrameOffset
/// pointing at the following header.
/// </summary>
internal readonly record struct G64Frame
{
    private const uint ChunkHeaderSize = 25U;

    public required FrameContentType ContentType { get; init; }
    public required long Offset { get; init; }
    /// Timestamp of the frame, in UTC.
    public required DateTime Timestamp { get; init; }
    /// Determines if this frame is a key frame. Exact meaning depends on <see cref="ContentType"/>.
    public required byte FrameType { get; init; }
    /// The size of the frame in octets, NOT including the <c>MjpgHeaderSize</c> bytes in the file.
    public required uint Length { get; init; }

    /// <summary>
    /// Bit 2 of the frame type byte marks a key frame, e.g. a FrameType of 0x04 is key and 0x01 is
    /// not.
    /// </summary>
    public bool IsKeyFrame => BitHelper.HasFlag(FrameType, 2);

    public long DataOffset => Offset + ChunkHeaderSize;
    /// <summary>
    /// Length counts 8 octets that are not frame data, so a Length of 1000 gives a DataLength of
    /// 992. A Length below 8 wraps around as uint.
    /// </summary>
    public uint DataLength => Length - 8;

    public long NextFrameOffset { get; init; }

    public static G64Frame Parse(BinaryReader reader)
    {

        var startOffset = reader.BaseStream.Position;

        // g64 files generated using files at last as of 20260325 do not consistently contain valid timestamps.
        // This is a bug that was out of our control and can not be fixed.
        // Because of this, some files have time travel, and have chunks early in the file
        // that may be out of order from the rest. This is able to be filtered out later.

        var timestamp = default(DateTime);
        try
        {
            var fileTime = reader.ReadInt64();
            // Negative file times become default, the same value a failed read leaves, so callers
            // can filter such frames out.
            timestamp = fileTime < 0 ? default : DateTime.FromFileTimeUtc(fileTime);
        }
        catch (ArgumentOutOfRangeException) { }

        var frame = new G64Frame()
        {
            Offset = startOffset,
            Timestamp = timestamp,
            FrameType = reader.ReadByte(),
            Length = reader.ReadUInt32() & 0xFF_FFFF,
            ContentType = (FrameContentType)reader.ReadUInt32(),
        };
        // This is only a first guess, and Validate may move it back to where the next header
        // actually begins.
        frame = frame with { NextFrameOffset = frame.DataOffset + frame.DataLength };

        return Validate(reader, frame);
    }

    /// <summary>
    /// Checks that the next header sits where Length says it does. If not, it searches for it and
    /// moves NextFrameOffset back. It always restores the stream position, and it returns the frame
    /// unchanged when no check is possible.
    /// </summary>
    private static G64Frame Validate(BinaryReader reader, G64Frame frame)
    {
        var stream = reader.BaseStream;
        if (frame.NextFrameOffset - 4 > stream.Length)
        {
            return frame;
        }

        var oldPosition = stream.Position;

        try
        {
            stream.Position = frame.NextFrameOffset - 4;
            var expectedHeaderOffsetSize = reader.ReadUInt32();
            // The last 4 octets of a frame store the distance back to its own header, so a match
            // here confirms the boundary.
            if (reader.BaseStream.Position - expectedHeaderOffsetSize - 4 == frame.Offset)
            {
                // We found the end of the frame and this is where the next frame is.
                return frame;
            }

            // The search covers up to 100,000 octets from the predicted end, looking for the
            // content type pattern of the next header.
            var nextFrameHeaderOffset = DistanceBetween.Find(stream, frame.NextFrameOffset, 100_000, SearchPattern);
            if (nextFrameHeaderOffset < 0)
            {
                return frame;
            }

            // The timestamp is always located in the 13 octets right before the content type.
            var moveBackAmount = nextFrameHeaderOffset - 13;
            // The offset found is relative to NextFrameOffset, so the timestamp lies 13 octets
            // before the content type.
            stream.Position = frame.DataOffset + frame.DataLength + moveBackAmount;
            // The candidate is rejected unless its timestamp is readable and within an hour of
            // this frame's, which guards against false pattern matches in frame data.
            if (!TryParseTimestamp(reader, out var ts) || Math.Abs((ts - frame.Timestamp).TotalHours) > 1)
            {
                return frame;
            }


            frame = frame with { NextFrameOffset = frame.NextFrameOffset + moveBackAmount };
        }
        finally
        {
            reader.BaseStream.Position = oldPosition;
        }

        return frame;
    }

    private static bool TryParseTimestamp(BinaryReader reader, out DateTime timestamp)
    {
        timestamp = default;
        try
        {
            var fileTime = reader.ReadInt64();

            timestamp = fileTime < 0 ? default : DateTime.FromFileTimeUtc(fileTime);
        }
        catch (ArgumentOutOfRangeException) { }

        // Both a default timestamp and an out of range file time count as failure.
        return timestamp != default;
    }

    private static FuzzyByteArray SearchPattern { get; } = new(
        // content type.
        [0x80, 0x66, 0x00, 0x00]
    );

    public enum FrameContentType
    {
        Unknown = 0x00,
        /// <summary>
        /// Stored little endian, this value reads as the octets 0x80 0x66 0x00 0x00 that
        /// SearchPattern looks for.
        /// </summary>
        Rtp = 0x6680,
        Wav = 0x80,
    }
}
