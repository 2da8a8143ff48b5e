/*
 * Protobuf-serializable record holding three integer counts that describe a frame window to fetch.
 */
using ProtoBuf;

namespace INPUT.Lib.Indexing.Remote;

[ProtoContract]
public record FrameRange
{
	/// <summary>
	/// Tag numbers define the wire format, so changing them breaks compatibility with existing
	/// serialized data.
	/// </summary>
	[ProtoMember(1)]
	public int KeyFramesBefore { get; init; }

	[ProtoMember(2)]
	public int FramesBefore { get; init; }

	[ProtoMember(3)]
	public int FramesAfter { get; init; }
}
