/*
 * Protobuf-net record identifying a device by serial and optional firmware version, where the
 * serial defaults to empty.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model
{
    [ProtoContract]
    public record PovInfo
    {
        [ProtoMember(1, Name = "pov_serial")]
        public string PovSerial { get; init; } = "";

        [ProtoMember(2, Name = "pov_firmware_version")]
        public FirmwareVersion? PovFirmwareVersion { get; init; }
    }
}
