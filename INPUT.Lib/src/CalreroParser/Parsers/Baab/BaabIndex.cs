/*
 * Parses a Baab index stream by checking the four-byte signature, then reading fixed-size chunk
 * records from byte 40 to the end of the stream. It then reads two header timestamps at fixed
 * positions and returns the chunks keyed by their data-file offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;


namespace INPUT.Lib.CalreroParser.Parsers.Baab;

/// <summary>
/// Metadata for media data indexed by a BAAB index file.
/// </summary>
public record BaabIndex
{
    /// <summary>
    /// The signature of the file.
    /// </summary>
#pragma warning disable LAA1002
    public static ReadOnlyMemory<byte> Signature { get; } = new byte[] { 0xBA, 0xAB, 0xBA, 0xAB };
#pragma warning restore LAA1002

    public string Name { get; init; } = string.Empty;

    /// <summary>
    /// Two records with the same offset make Parse throw from ToDictionary.
    /// </summary>
    public IReadOnlyDictionary<long, BaabChunk> Chunks { get; init; } = new Dictionary<long, BaabChunk>();

    private DateTime IndexTimeStamp1 { get; init; }

    private DateTime IndexTimeStamp2 { get; init; }

    public static BaabIndex Parse(Stream stream)
    {
        DateTime GetTimeStamp1(BinaryReader reader)
        {
            reader.BaseStream.Position = 12;
            return DateTimeOffset.FromUnixTimeSeconds(reader.ReadInt32()).UtcDateTime;
        }

        DateTime GetTimeStamp2(BinaryReader reader)
        {
            reader.BaseStream.Position = 16;
            return DateTimeOffset.FromUnixTimeSeconds(reader.ReadInt32()).UtcDateTime;
        }

        if (!CustomParserHelpers.MatchesPattern(stream, BaabIndex.Signature.Span))
        {
            throw new InvalidDataException("File is not a Baab index file.");
        }

        var items = new List<BaabChunk>();
        // leaveOpen is true, so the caller's stream stays open and its owner must close it.
        using var reader = new BinaryReader(stream, Encoding.ASCII, true);

        // Records run back to back until the end of the stream; a trailing partial record makes a
        // read throw EndOfStreamException.
        stream.Position = 40;
        while (stream.Position < stream.Length)
        {
            var durationInSeconds = reader.ReadUInt32() * 0.001;
            var duration = TimeSpan.FromMilliseconds(durationInSeconds);
            // Each record is five unsigned 32-bit values, 20 bytes in all: duration, length,
            // offset, Unix seconds and a value added via AddMilliseconds.
            var length = reader.ReadUInt32();
            var offset = reader.ReadUInt32();
            var timestamp = DateTimeOffset.FromUnixTimeSeconds(reader.ReadUInt32());
            var milliseconds = reader.ReadUInt32() * 0.001;
            timestamp = timestamp.AddMilliseconds(milliseconds);
            items.Add(new BaabChunk(duration, length, offset, timestamp.UtcDateTime));
        }

        // The timestamp helpers seek to absolute positions 12 and 16, so reading them after the
        // loop does not depend on where the loop stopped.
        return new BaabIndex
        {
            IndexTimeStamp1 = GetTimeStamp1(reader),
            IndexTimeStamp2 = GetTimeStamp2(reader),
            Chunks = items.ToDictionary(x => x.Offset),
        };
    }
}
