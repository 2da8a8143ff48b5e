/*
 * Splits one chunk into frames for several sub-streams and sends each frame to the sub-channel
 * that owns it. Carve reads a length-prefixed protobuf header listing stream ids and byte sizes.
 * It walks the chunk's packet lengths to find which packets make up each frame, and tags each
 * frame's StreamIndex with the stream id in the upper bits and this set's Id in the low bits.
 * Header and Read later mask that StreamIndex to find the sub-channel, and fall back to default
 * handling when no sub-channel has that key.
 */
using System.Text;
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

public record AveChannelSet : AveChannelBase
{
    private readonly IReadOnlyDictionary<Int32, AveChannelBase>
        _Subchannels = new Dictionary<Int32, AveChannelBase>();

    public IEnumerable<AveChannelBase> Subchannels
    {
        get => _Subchannels.Values;
        // Keys sub-channels by their Id, so duplicate Ids make ToDictionary throw.
        init => _Subchannels = value.ToDictionary(x => x.Id);
    }

    public override BinaryWriter Header(Stream stream, AveFrame packet)
    {
        // Shift binds tighter than &, so the mask keeps bits 16 to 23: StreamIndex 0x00030005
        // gives lookup key 0x00030000.
        return _Subchannels.TryGetValue(packet.StreamIndex & Byte.MaxValue << 16,
            out var subchannel)
            ? subchannel.Header(stream, packet)
            : new BinaryWriter(stream, Encoding.ASCII, true);
    }

    public override IEnumerable<ReadOnlyMemory<byte>> Read(AveFrame frame, Stream stream)
    {
        return _Subchannels.TryGetValue(frame.StreamIndex & Byte.MaxValue << 16,
            out var subchannel)
            ? subchannel.Read(frame, stream)
            : base.Read(frame, stream);
    }
    public override IEnumerable<AveFrame> Carve(Chunk chunk, Stream stream)
    {
        stream.Position = chunk.Offset;
        // Reads a varint length prefix, then that many protobuf bytes, leaving the stream
        // positioned at the first frame's data.
        var header = Serializer.DeserializeWithLengthPrefix<ChunkHeader>(stream,
            PrefixStyle.Base128);

        if (header is not { Sizes.Length: > 0, StreamIds: { Length: > 0 } }) yield break;

        var start = stream.Position;
        // Starts at 1, so packet 0 is never counted as frame data.
        var count = 1;
        foreach (var index in Enumerable.Range(0, header.Sizes.Length))
        {
            var size = header.Sizes[index];
            if (size < 0) yield break;

            var fragmentCount = 0;
            // Adds whole packet lengths until the frame size is covered, for example size 30 over
            // packets of 20 and 10 takes two packets, and stops if the chunk runs out of packets.
            while (size > 0)
            {
                if (count + fragmentCount >= chunk.Packets.Length) yield break;
                size -= chunk.Packets.Span[count + fragmentCount++];
            }

            // When there are several sizes, the first one is skipped: its bytes and packets are
            // passed over but no frame is yielded.
            if (index == 0 && header.Sizes.Length > 1)
            {
                start += header.Sizes[index];
                count += fragmentCount;
                continue;
            }

            if (index >= header.StreamIds.Length) yield break;

            yield return new AveFrame(start, header.Sizes[index])
            {
                StreamIndex = (header.StreamIds[index] << 16) | Id,
                Fragments = chunk.Packets.Slice(count, fragmentCount)
            };

            start += header.Sizes[index];
            count += fragmentCount;
        }
    }

    [ProtoContract]
    private record ChunkHeader
    {
        [ProtoMember(1)]
        public Int32[] StreamIds { get; init; }

        [ProtoMember(2)]
        public Int64[] Sizes { get; init; }
    }
}
