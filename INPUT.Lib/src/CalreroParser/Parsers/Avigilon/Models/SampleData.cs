/*
 * Loads one "sdat" atom body from a big-endian reader into a pooled buffer, drops its first four
 * bytes and deserializes the rest as a protobuf message into the nested Sdat and Data7 records.
 * Parse returns a copy of the record that holds that payload, and every public property is a
 * null-tolerant view over it, giving an empty sequence or null when the payload or Data7 is
 * absent. FrameTimes rebuilds absolute times from run-length pairs. Packets slices one shared
 * array of packet sizes, which Data7 turns from deltas into absolute values in place on its first
 * enumeration.
 */
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Mpeg4;
using ProtoBuf;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;

public record SampleData(XElement? element = null) : AtomBase<SampleData>(element)
{
    public override ReadOnlyMemory<byte> FourCc => "sdat"u8.ToArray();
    
    private Sdat? Payload { get; init; }
    
    public int? Id => Payload?.Id;
    
    /// <summary>
    /// Comes straight from field 5 of Data7; an atom that was never parsed gives an empty sequence.
    /// </summary>
    public IEnumerable<long> FrameOffsets => Payload?.Data7?.ChunkOffsets ?? [];
    
    /// <summary>
    /// Each item is a window of Size longs taken from field 8. With PacketsPerChunk [(2,3)] and six
    /// stored longs, this yields two windows of three.
    /// </summary>
    public IEnumerable<ReadOnlyMemory<long>> Packets => Payload?.Data7?.PacketSizes ?? [];
    
    public IEnumerable<long> FrameTimes
    {
        get
        {
            // The running total is created inside the lazy query, so each enumeration of the
            // returned sequence starts again from zero.
            return Payload?.Data7?.FrameTimes is { } frameTimes
                ? Enumerable.Repeat(frameTimes, 1).SelectMany(times =>
                {
                    var offset = 0L;

                    // Each (Count, value) pair adds Count steps of that value to the running
                    // total. For example, [(2,10),(1,5)] expands to 10,10,5 and yields 10,20,25.
                    return times.SelectMany(x => Enumerable.Repeat(x.Item2, x.Item1))
                        .Select(x => offset += x);
                })
                : [];
        }
    }
    
    public int[]? Data4 => Payload?.Data7?.Data4;
    
    public long[]? Data11 => Payload?.Data7?.Data11;

    /// <summary>
    /// Field 4 passed through ToAvigilonDateTime without scaling, unlike the halved value in
    /// Timing.
    /// </summary>
    public DateTime? Timestamp => Payload?.Timestamp;

    protected override SampleData Parse(BigEndianReader reader)
    {
        // With no Length the reader is left untouched and the payload stays null.
        if (Length is not { } size)
            return this;

        // Exactly Length minus 8 bytes are read. For a Length of 100, that is 92 bytes, and the
        // last 88 of them are deserialized.
        var remaining = size - 8;
        using var buffer = new ArrayPoolBufferWriter<byte>();

        while (remaining > 0)
        {
            // GetSpan may return more than was asked for, so the next line trims the span again
            // and the read never runs past the atom.
            var span = buffer.GetSpan((int) Math.Min(remaining, 81920));
            var read = reader.Read(span[..(int) Math.Min(remaining, span.Length)]);

            // A read of zero means the stream ended early. Whatever was buffered so far is still
            // deserialized.
            if (read <= 0)
                break;

            buffer.Advance(read);
            remaining -= read;
        }

        // Slice(4) needs at least four buffered bytes and throws on fewer.
        var data = buffer.WrittenSpan.Slice(4);
        
        var payload = Serializer.Deserialize<Sdat>(data);
        
        // The with expression copies the record, so the instance Parse was called on keeps a null
        // payload.
        return this with {Payload = payload};
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("SampleData");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Base members come first, then these. Sequences go through Append(object), which prints the
    /// sequence's type name rather than its elements, so printing never enumerates Packets and
    /// never triggers the packet-size conversion.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Id = ");
        builder.Append(Id.ToString());
        builder.Append(", FrameOffsets = ");
        builder.Append(FrameOffsets);
        builder.Append(", Packets = ");
        builder.Append(Packets);
        builder.Append(", FrameTimes = ");
        builder.Append(FrameTimes);
        builder.Append(", Data4 = ");
        builder.Append(Data4);
        builder.Append(", Data11 = ");
        builder.Append(Data11);
        builder.Append(", Timestamp = ");
        builder.Append(Timestamp.ToString());
        return true;
    }

    [ProtoContract]
    private record Sdat
    {
        [ProtoMember(1)]
        public int Id { get; init; }
        
        [ProtoMember(2)]
        public int FrameCount { get; init; }
        
        [ProtoMember(3)]
        public int FirstFrame { get; init; }

        /// <summary>
        /// The raw field stays private so that callers only see the converted Timestamp.
        /// </summary>
        [ProtoMember(4)]
        private long? RawTimestamp { get; init; }
        
        public DateTime? Timestamp => RawTimestamp?.ToAvigilonDateTime();

        [ProtoMember(7)]
        public Data7? Data7 { get; init; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Sdat");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected virtual bool PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Id = ");
            builder.Append(Id.ToString());
            builder.Append(", FrameCount = ");
            builder.Append(FrameCount.ToString());
            builder.Append(", FirstFrame = ");
            builder.Append(FirstFrame.ToString());
            builder.Append(", Timestamp = ");
            builder.Append(Timestamp.ToString());
            builder.Append(", Data7 = ");
            builder.Append(Data7);
            return true;
        }
    }

    [ProtoContract]
    private record Data7
    {
        [ProtoMember(1)]
        public (int Count, int Size)[]? Data1 { get; init; }
        
        /// <summary>
        /// The second item is a time step, not an absolute time. SampleData.FrameTimes repeats it
        /// Count times and accumulates it.
        /// </summary>
        [ProtoMember(2)]
        public (int Count, int DataOffset)[]? FrameTimes { get; init; }
        
        [ProtoMember(3)]
        public int[]? SeekPoints { get; init; }
        
        [ProtoMember(4)]
        public int[]? Data4 { get; init; }
        
        [ProtoMember(5)]
        public long[]? ChunkOffsets { get; init; }
        
        [ProtoMember(6)]
        public Dictionary<int, int>? Data6 { get; init; }
        
        /// <summary>
        /// This sets the layout of field 8: Count consecutive windows of Size longs for each entry,
        /// laid out in order.
        /// </summary>
        [ProtoMember(7)]
        public (int Count, int Size)[]? PacketsPerChunk { get; init; } // formatted as (Count, Size)
        
        /// <summary>
        /// ZigZag covers only the wire encoding of signed varints. Within each window the decoded
        /// longs are still deltas until the PacketSizes getter sums them.
        /// </summary>
        [ProtoMember(8, DataFormat = DataFormat.ZigZag)]
        private long[]? PacketSizeData { get; init; }

        /// <summary>
        /// This is the only mutable state in the record. It is true while PacketSizeData still
        /// holds deltas and becomes false after the first enumeration.
        /// </summary>
        private bool ArePacketSizesRaw { get; set; } = true;
        
        public IEnumerable<ReadOnlyMemory<long>> PacketSizes
        {
            get
            {
                try
                {
                    // Nothing is yielded when either array is missing.
                    if (PacketsPerChunk is null || PacketSizeData?.AsMemory() is not { } data8)
                        yield break;

                    // Conversion runs only once. Later enumerations reuse the summed values,
                    // because running the sums again would add them twice.
                    if (ArePacketSizesRaw)
                    {
                        var rawOffset = 0;

                        foreach (var (rawCount, rawSize) in PacketsPerChunk)
                        {
                            for (var i = 0; i < rawCount; i++)
                            {
                                // Each slice is a window onto the shared array, not a copy, so the
                                // conversion changes PacketSizeData itself.
                                ConvertZigZag(data8.Slice(rawOffset, rawSize));
                                rawOffset += rawSize;
                            }
                        }

                        ArePacketSizesRaw = false;
                    }

                    // The second pass walks the same layout as the conversion, so each yielded
                    // window is exactly one converted group.
                    var offset = 0;

                    for (var d7 = 0; d7 < PacketsPerChunk.Length; d7++)
                    {
                        var (count, size) = PacketsPerChunk[d7];
                        
                        for (var i = 0; i < count; i++)
                        {
                            var data = data8.Slice(offset, size);

                            yield return data;

                            offset += size;
                        }
                    }
                }
                finally
                {
                    // Runs even when the caller stops early. All slices are converted before the
                    // first one is yielded, so an early stop leaves no deltas behind.
                    ArePacketSizesRaw = false;
                }
            }
        }

        [ProtoMember(9)]
        public long[]? Data9 { get; init; }
        
        [ProtoMember(10)]
        public (int Count, int DataOffset) Data10 { get; init; }
        
        /// <summary>
        /// FixedSize reads each element as an 8-byte fixed64 value instead of a varint.
        /// </summary>
        [ProtoMember(11, DataFormat = DataFormat.FixedSize)]
        public long[]? Data11 { get; init; }

        /// <summary>
        /// This is an in-place prefix sum over one window. For example, [5,2,-1] becomes [5,7,6],
        /// and an empty window is left as it is.
        /// </summary>
        internal static void ConvertZigZag(Memory<long> zigZag)
        {
            var x = 0L;
            
            for (var i = 0; i < zigZag.Length; i++)
            {
                x += zigZag.Span[i];
                zigZag.Span[i] = x;
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Data7");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected virtual bool PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Data1 = ");
            builder.Append(Data1);
            builder.Append(", FrameTimes = ");
            builder.Append(FrameTimes);
            builder.Append(", SeekPoints = ");
            builder.Append(SeekPoints);
            builder.Append(", Data4 = ");
            builder.Append(Data4);
            builder.Append(", ChunkOffsets = ");
            builder.Append(ChunkOffsets);
            builder.Append(", Data6 = ");
            builder.Append(Data6);
            builder.Append(", PacketsPerChunk = ");
            builder.Append(PacketsPerChunk);
            builder.Append(", PacketSizes = ");
            // Appending the iterator object prints its type name and does not run the getter.
            builder.Append(PacketSizes);
            builder.Append(", Data9 = ");
            builder.Append(Data9);
            builder.Append(", Data10 = ");
            builder.Append(Data10.ToString());
            builder.Append(", Data11 = ");
            builder.Append(Data11);
            return true;
        }
    }
}
