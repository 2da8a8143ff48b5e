/*
 * Protobuf-serializable request for a frame range: file, stream, a pts or byte seek position and
 * the range wanted.
 */
using ProtoBuf;
namespace INPUT.Lib.Indexing.Remote;

[ProtoContract]
public record FrameRangeRequest : IHaveSeekData
{
    private static int _Id;

    public FrameRangeRequest()
    {
        FilePath = string.Empty;
        Range = new FrameRange();
        // The static counter is shared across threads; Interlocked gives concurrent constructions
        // distinct ids.
        Id = Interlocked.Increment(ref _Id);
    }

    [ProtoMember(1)]
    public string FilePath { get; init; }

    [ProtoMember(2)]
    public string CodecName { get; init; }

    [ProtoMember(3)]
    public int StreamIndex { get; init; }

    [ProtoMember(4)]
    public bool SeekInTime { get; init; }

    [ProtoMember(5)]
    public long Pts { get; init; }

    [ProtoMember(6)]
    public long BytePosition { get; init; }

    [ProtoMember(7)]
    public FrameRange? Range { get; init; }

    [ProtoMember(8)]
    public int Id { get; init; }
}
