/*
 * Reads an Avigilon "rcfc" atom and turns it into a list of media chunks. Parse copies the whole
 * atom into a pooled buffer and turns it into an XML tree of atoms. It then decodes two kinds of
 * child: the `sdat` directly under `rcfc`, and each `sdat` under a `tkfc`. The direct `sdat` is a
 * protobuf message, read by the nested DataSize record, that gives where the embedded media data
 * starts and how long it is. The `tkfc` entries become SampleData frame tables. Chunks then merges
 * all frames into one sequence, placed by their offset inside that media region.
 */
using System.Buffers;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;
using JetBrains.Annotations;
using ProtoBuf;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;

/// <summary>
/// Atom Container for Avigilon Recorded Frame Chunk Data.
/// </summary>
[PublicAPI]
public record Rcfc : AtomBase<Rcfc>
{
    /// <summary>
    /// Initializes a new instance at the given offset and length.
    /// </summary>
    public Rcfc(long offset, long length) : base(offset, length)
    {
    }

    /// <summary>
    /// Gets the FourCC identifier for this atom ("rcfc").
    /// </summary>
    public override ReadOnlyMemory<byte> FourCc => "rcfc"u8.ToArray();
    /// <summary>
    /// Starts as an empty list, so Timestamp is null and Chunks yields nothing on an instance that
    /// has not been parsed.
    /// </summary>
    private readonly IReadOnlyList<SampleData> sampleData = [];

    /// <summary>
    /// Stays null until Parse sets it. While it is null, DataStart and DataLength are null and
    /// Chunks yields nothing.
    /// </summary>
    private readonly DataSize sdatTable;

    /// <summary>
    /// Gets the collection of sample data blocks from the 'tkfc' atoms.
    /// </summary>
    public IReadOnlyList<SampleData> SampleData
    {
        get => sampleData;
        init => sampleData = value;
    }

    /// <summary>
    /// Private and init-only, so it can be set only through the `with` expression in Parse.
    /// </summary>
    private DataSize SdatTable
    {
        get => sdatTable;
        init => sdatTable = value;
    }

    /// <summary>
    /// Gets the timestamp of the first sample data block.
    /// </summary>
    public DateTime? Timestamp => SampleData.FirstOrDefault()?.Timestamp;

    /// <summary>
    /// Gets the start offset of the embedded media data.
    /// </summary>
    public long? DataStart => SdatTable?.DataOffset;

    /// <summary>
    /// Gets the length of the embedded media data.
    /// </summary>
    public long? DataLength => SdatTable?.DataLength;

    /// <summary>
    /// Gets a sequence of AVE chunks generated from the sample data.
    /// </summary>
    public IEnumerable<AveChannelBase.Chunk> Chunks
    {
        get
        {
            // Both bounds of the media region are needed, because each chunk's offset and the last
            // chunk's end come from them.
            if (DataStart is not { } dataStart || DataLength is not { } dataLength) yield break;


            // The three-way Zip stops at the shortest of FrameOffsets, FrameTimes and Packets, so
            // extra entries in a longer list are dropped. Frame offsets are relative to the media
            // data, so dataStart is added. Sorting by offset interleaves frames from every track
            // into one file-order sequence; a missing Id becomes stream 0.
            var chunks = SampleData
                .SelectMany(data =>
                    data.FrameOffsets.Zip(data.FrameTimes, data.Packets)
                        .Select(pair =>
                            new AveChannelBase.Chunk(dataStart + pair.First)
                            {
                                StreamIndex = data.Id.GetValueOrDefault(),
                                Packets = pair.Third,
                                TimeContext = data.Timestamp,
                                TimeOffset = pair.Second
                            }))
                .OrderBy(x => x.Offset);

            // Each chunk is held back one step, because its length is only known once the next
            // chunk's offset is seen. This iterator is lazy, so every enumeration rebuilds and
            // re-sorts the chunks.
            using var enumerator = chunks.GetEnumerator();
            if (!enumerator.MoveNext()) yield break;

            var current = enumerator.Current;
            while (enumerator.MoveNext())
            {
                var next = enumerator.Current;
                // Example: dataStart 100 with frame offsets 0 and 20 gives chunks at 100 and 120;
                // the first gets length 20. Two frames with the same offset give a length of 0.
                current.Length = next.Offset - current.Offset;
                yield return current;
                current = next;
            }

            // The last chunk runs to the end of the media region. Continuing the example with
            // dataLength 50, the end is 150, so the chunk at 120 gets length 30.
            current.Length = dataStart + dataLength - current.Offset;
            yield return current;
        }
    }

    /// <summary>
    /// Parses the atom payload and its child atoms.
    /// </summary>
    protected override Rcfc Parse(BigEndianReader reader)
    {
        // Without both a known offset and length there is nothing to bound the read, so the
        // instance is returned unchanged.
        if (Offset is not { } offset || Length is not { } length) return this;

        // Moves back eight bytes so the copied region begins at the atom's header, not its
        // payload. The XPath queries below expect an `rcfc` element at the top.
        reader.BaseStream.Position -= 8;

        // The pooled buffer is returned when the method exits. Its size is clamped by
        // BoundedLength, so a declared length past the end of the stream cannot over-allocate.
        using var buffer = MemoryOwner<byte>.Allocate(BoundedLength(reader.BaseStream, length));

        // A single Read may return fewer bytes than asked for, so the memory is sliced to the
        // count actually read.
        var data = buffer.Memory[..reader.BaseStream.Read(buffer.Span)];

        using var stream = data.AsStream();

        // The child parsers below read from this same in-memory stream, using positions taken from
        // the XML elements.
        var xdoc = Mp4Document.Parse(stream);

        // Matches only the `sdat` that is a direct child of `rcfc`; the per-track `sdat` atoms
        // under `tkfc` are selected separately below.
        var sdatElement = xdoc.XPathSelectElement("//rcfc/sdat")!;

        var sdatTable = new DataSize(sdatElement);

        // ToList forces every SampleData to parse now, while `stream` and `buffer` are still
        // alive. A deferred query would run after both are disposed.
        return this with
        {
            SdatTable = sdatTable.Parse(stream),
            SampleData = xdoc.XPathSelectElements("//rcfc/tkfc/sdat")
                .Select(x => new SampleData(x).Parse(stream))
                .ToList()
        };
    }

    /// <summary>
    /// Limits a read to what is left in the stream and to the largest array size. Example: a stream
    /// of length 1000 at position 900 with a requested length of 500 gives 100. A negative length,
    /// or a position past the end, gives 0.
    /// </summary>
    private static int BoundedLength(Stream stream, long length)
    {
        var remaining = Math.Max(0L, stream.Length - stream.Position);
        return (int)Math.Clamp(length, 0L, Math.Min(remaining, Array.MaxLength));
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Produces `Rcfc { ... }`. PrintMembers always returns true, so a space always comes
        // before the closing brace.
        var builder = new System.Text.StringBuilder();
        builder.Append("Rcfc");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        // SampleData and Chunks are appended through their own ToString. For the lazy Chunks
        // iterator this does not list the chunks or enumerate them.
        builder.Append("SampleData = ");
        builder.Append(SampleData);
        builder.Append(", Timestamp = ");
        builder.Append(Timestamp);
        builder.Append(", DataStart = ");
        builder.Append(DataStart);
        builder.Append(", DataLength = ");
        builder.Append(DataLength);
        builder.Append(", Chunks = ");
        builder.Append(Chunks);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = base.GetHashCode();
            // The fields are mixed in with a fixed multiplier. The `unchecked` block lets the
            // multiplication wrap on overflow instead of throwing.
            hashCode = (hashCode * -1521134295) + System.Collections.Generic.EqualityComparer<System.Collections.Generic.IReadOnlyList<global::INPUT.Lib.CalreroParser.Parsers.Avigilon.Models.SampleData>>.Default.GetHashCode(sampleData);
            hashCode = (hashCode * -1521134295) + System.Collections.Generic.EqualityComparer<global::INPUT.Lib.CalreroParser.Parsers.Avigilon.Models.Rcfc.DataSize>.Default.GetHashCode(sdatTable);
            return hashCode;
        }
    }

    /// <inheritdoc />
    public virtual bool Equals(Rcfc? other)
    {
        // The sample list is compared with its own Equals. The List built by Parse compares by
        // reference, so two separately parsed atoms with equal contents are not equal.
        return (object)this == other || base.Equals(other) && EqualityComparer<IReadOnlyList<SampleData>>.Default.Equals(sampleData, other.sampleData) && EqualityComparer<DataSize>.Default.Equals(sdatTable, other.sdatTable);
    }

    /// <summary>
    /// Protobuf contract for the data size table.
    /// </summary>
#pragma warning disable PBN0015 // built by Parse, never by the protobuf serializer
    [ProtoContract]
    private record DataSize : AtomBase<DataSize>
    {
        /// <inheritdoc />
        public DataSize(XElement? element = null) : base(element) { }
#pragma warning restore PBN0015

        /// <inheritdoc />
        public override ReadOnlyMemory<byte> FourCc => "sdat"u8.ToArray();

        /// <summary>
        /// The decoded protobuf message. It is null until Parse runs, and then DataOffset and
        /// DataLength are null.
        /// </summary>
        private readonly Sdat payload;

        /// <summary>
        /// Private and init-only, so it is set only through the `with` expression in Parse.
        /// </summary>
        private Sdat Payload
        {
            get => payload;
            init => payload = value;
        }

        /// <summary>
        /// Gets the offset of the media data.
        /// </summary>
        public long? DataOffset => Payload?.Data2?.Data2Data2?.Offset;

        /// <summary>
        /// Gets the length of the media data.
        /// </summary>
        public long? DataLength => Payload?.Data2?.Data2Data2?.Length;

        /// <inheritdoc />
        protected override DataSize Parse(BigEndianReader reader)
        {
            // The atom length includes its eight-byte header, so without a length the payload size
            // cannot be known.
            if (Length is not { } length) return this;

            // Subtracting 8 leaves only the payload. Example: an atom length of 40 asks for at
            // most 32 bytes, still clamped to what remains in the stream.
            using var stream = SpanOwner<byte>.Allocate(BoundedLength(reader.BaseStream, length - 8));

            // The buffer is trimmed to the count the reader actually returned, so a short read
            // does not feed stale pool bytes to the deserializer.
            var data = stream.Span[..reader.Read(stream.Span)];

            // The first four payload bytes are skipped and are not part of the protobuf message;
            // the rest is decoded as Sdat.
            var payload = Serializer.Deserialize<Sdat>(data[4..]);

            return this with { Payload = payload };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("DataSize");
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <inheritdoc />
        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("DataOffset = ");
            builder.Append(DataOffset);
            builder.Append(", DataLength = ");
            builder.Append(DataLength);
            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * -1521134295) + System.Collections.Generic.EqualityComparer<global::INPUT.Lib.CalreroParser.Parsers.Avigilon.Models.Rcfc.DataSize.Sdat>.Default.GetHashCode(payload);
                return hashCode;
            }
        }

        /// <inheritdoc />
        public virtual bool Equals(DataSize? other)
        {
            return (object)this == other || base.Equals(other) && EqualityComparer<Sdat>.Default.Equals(payload, other.payload);
        }

        /// <summary>
        /// Top level of the protobuf message. Only field 2 is mapped, and other fields are ignored.
        /// If the field is missing, Data2 stays null, and so DataOffset and DataLength are null.
        /// </summary>
        [ProtoContract]
        private record Sdat
        {
            private readonly Data2 data2;

            [ProtoMember(2)]
            public Data2 Data2
            {
                get => data2;
                init => data2 = value;
            }

            /// <inheritdoc />
            public override string ToString()
            {
                var builder = new System.Text.StringBuilder();
                builder.Append("Sdat");
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            /// <inheritdoc />
            protected virtual bool PrintMembers(System.Text.StringBuilder builder)
            {
                // Throws instead of overflowing the stack if nested printing recurses too deeply.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Data2 = ");
                builder.Append(Data2);
                return true;
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                unchecked
                {
                    // Seeds the hash with the runtime type, so a derived record with the same
                    // field hashes differently.
                    int hashCode = EqualityComparer<Type?>.Default.GetHashCode(EqualityContract);
                    hashCode = (hashCode * -1521134295) + EqualityComparer<Data2>.Default.GetHashCode(data2);
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// Middle level of the protobuf message: field 2 holds the record with the offset and
        /// length.
        /// </summary>
        [ProtoContract]
        private record Data2
        {
            private readonly Data2Data2 data2Data2;

            [ProtoMember(2)]
            public Data2Data2 Data2Data2
            {
                get => data2Data2;
                init => data2Data2 = value;
            }

            /// <inheritdoc />
            public override string ToString()
            {
                var builder = new System.Text.StringBuilder();
                builder.Append("Data2");
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            /// <inheritdoc />
            protected virtual bool PrintMembers(System.Text.StringBuilder builder)
            {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Data2Data2 = ");
                builder.Append(Data2Data2);
                return true;
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                unchecked
                {
                    int hashCode = EqualityComparer<Type?>.Default.GetHashCode(EqualityContract);
                    hashCode = (hashCode * -1521134295) + EqualityComparer<Data2Data2>.Default.GetHashCode(data2Data2);
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// Holds the media region: field 2 is the length and field 3 is the offset. A field absent
        /// from the message is left at 0, not null, so DataOffset and DataLength are null only when
        /// an outer level is missing.
        /// </summary>
        [ProtoContract]
        private record Data2Data2
        {
            private readonly long length;

            [ProtoMember(2)]
            public long Length
            {
                get => length;
                init => length = value;
            }

            private readonly long offset;

            [ProtoMember(3)]
            public long Offset
            {
                get => offset;
                init => offset = value;
            }

            /// <inheritdoc />
            public override string ToString()
            {
                var builder = new System.Text.StringBuilder();
                builder.Append("Data2Data2");
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            /// <inheritdoc />
            protected virtual bool PrintMembers(System.Text.StringBuilder builder)
            {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Length = ");
                builder.Append(Length);
                builder.Append(", Offset = ");
                builder.Append(Offset);
                return true;
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                unchecked
                {
                    int hashCode = EqualityComparer<Type?>.Default.GetHashCode(EqualityContract);
                    // Both longs are mixed in the same order as they are printed, with the same
                    // wrapping multiplier as the outer records.
                    hashCode = (hashCode * -1521134295) + length.GetHashCode();
                    hashCode = (hashCode * -1521134295) + offset.GetHashCode();
                    return hashCode;
                }
            }
        }
    }
}
