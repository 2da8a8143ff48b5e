/*
 * Protobuf-serializable container pairing index metadata with the frames stored for an index.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

using ProtoBuf;

namespace INPUT.Lib.Indexing;

[ProtoContract]
public class IndexData
{
    [ProtoMember(1)]
    public IndexMetadata[] Metadata { get; set; }

    [ProtoMember(2)]
    public Frame[] Frames { get; set; }
}
