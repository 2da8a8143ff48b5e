/*
 * Models a "recc" atom made of a "recd" recording and a "recr" index, each found by XPath from an
 * optional XML element. Parse reads the recr index first from the shared stream. It then builds
 * and parses one Rcfc per protobuf index entry from that entry's offset and length. After that it
 * parses the Recording and returns a copy with all three set.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

using CommunityToolkit.HighPerformance.Buffers;

using Extensions;

using Mpeg4;

using static ProtoBuf.Serializer;

internal record RecordingChunk : AtomBase<RecordingChunk>
{
    public const string XPath = "//recc";

    public RecordingChunk(XElement? element = null)
        : base(element)
    {
        Recording = new Recording(element?.XPathSelectElement("./recd"));
        Recr = new RecrAtom(element?.XPathSelectElement("./recr"));
    }

    public override ReadOnlyMemory<byte> FourCc => "recc"u8.ToArray();

    public Recording Recording { get; init; }

    public IReadOnlyList<Rcfc> Chunks { get; init; } = [];

    private RecrAtom Recr { get; init; }

    protected override RecordingChunk Parse(BigEndianReader reader)
    {
        RecrAtom r = Recr.Parse(reader.BaseStream);
        IReadOnlyList<RecrEntry>? entries = r.Entries;
        // ToList runs every Rcfc parse before Recording.Parse below touches the stream; a missing
        // index yields an empty list.
        IReadOnlyList<Rcfc>? chunks = entries?.Select(x => new Rcfc(x.Offset, x.Length)
           .Parse(reader.BaseStream))
           .ToList();

        return this with
        {
            Recording = Recording.Parse(reader.BaseStream),
            Recr = r,
            Chunks = chunks ?? [],
        };
    }

    private record RecrAtom : AtomBase<RecrAtom>
    {
        public RecrAtom(XElement? element = null)
            : base(element)
        {
        }

        public override ReadOnlyMemory<byte> FourCc => "recr"u8.ToArray();

        public RecrData? Payload { get; private set; }

        public IReadOnlyList<RecrEntry>? Entries => Payload?.Entries;

        protected override RecrAtom Parse(BigEndianReader reader)
        {
            long length;

            // With no known atom length the payload size cannot be derived, so the atom comes back
            // unparsed.
            if (Length is { } l)
            {
                length = l;
            }
            else
            {
                return this;
            }

            reader.BaseStream.Position += 4;

            // For example, a 112-byte atom leaves 100 payload bytes.
            long payloadLength = length - 12;

            // Negative sizes, sizes too large for an array, or sizes past the stream's remaining
            // bytes leave Payload null.
            if (payloadLength < 0
                || payloadLength > Array.MaxLength
                || payloadLength > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                return this;
            }

            using SpanOwner<byte> s = SpanOwner<byte>.Allocate((int)payloadLength);

            // Only the bytes actually read are deserialized, so a short read gives a shorter
            // buffer.
            RecrData d =
                Deserialize<RecrData>(s.Span[..reader.Read(s.Span)]);

            return this with
            {
                Payload = d,
            };
        }
    }

    [ProtoBuf.ProtoContract]
    private record RecrData
    {
        [ProtoBuf.ProtoMember(2)]
        public RecrEntry[]? Entries { get; init; }
    }

    [ProtoBuf.ProtoContract]
    private record RecrEntry
    {
        [ProtoBuf.ProtoMember(1)]
        public long Offset { get; init; }

        [ProtoBuf.ProtoMember(2)]
        public int Data2 { get; init; }

        [ProtoBuf.ProtoMember(3)]
        public long Length { get; init; }
    }
}
