/*
 * Protobuf-net record of three strings identifying a remote activation. Each defaults to empty, so
 * fields absent from the data read as empty rather than null.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    [ProtoContract]
    public record RemoteActivationInput
    {
        [ProtoMember(1, Name = "src_id")]
        public string SrcId { get; init; } = "";

        [ProtoMember(2, Name = "display_text")]
        public string DisplayText { get; init; } = "";

        [ProtoMember(3, Name = "external_id")]
        public string ExternalId { get; init; } = "";
    }
}
