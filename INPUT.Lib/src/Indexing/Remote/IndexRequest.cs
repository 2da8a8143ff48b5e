/*
 * Protobuf request naming the file to index, with an optional codec name.
 */
using ProtoBuf;

namespace INPUT.Lib.Indexing.Remote;

[ProtoContract]
public record IndexRequest
{
	[ProtoMember(1)]
	public string FilePath { get; init; } = string.Empty;

	[ProtoMember(2)]
	public string? CodecName { get; init; }
}
