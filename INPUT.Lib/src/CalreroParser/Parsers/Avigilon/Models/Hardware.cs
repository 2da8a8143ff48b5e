using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Mpeg4;
 
namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Models;
 
/// <summary>
/// Protobuf <c>root</c> child of an Avigilon container. Carries the
/// device's network address, firmware details, and MAC address.
/// </summary>
public record Hardware : AtomBase<Hardware>
{
    public Hardware(System.Xml.Linq.XElement? reference = null)
        : base(reference)
    {
    }
 
    private Root? Payload { get; init; }
 
    /// <inheritdoc />
    public override ReadOnlyMemory<byte> FourCc => "root"u8.ToArray();
 
    /// <summary>
    /// The device's address.
    /// </summary>
    public string Name => Payload?.Address ?? string.Empty;
 
    /// <summary>
    /// Names and addresses of the devices attached to the device.
    /// </summary>
    public IEnumerable<(string Name, string Address)> Devices =>
        Payload?.Devices
            ?.Select(x => (Name: x.Name?.Value, Address: x.Address?.Value))
            .Where(pair => pair is {Name: not null, Address: not null})
            .Select(pair => (pair.Name!, pair.Address!))
        ?? [];
 
    /// <inheritdoc />
    protected override Hardware Parse(BigEndianReader reader)
    {
        if (Length is not { } dataLength)
            return this;

        // Eight bytes of the atom length are not payload, so shorter atoms, and payloads too large
        // for a span, leave the record unparsed.
        if (dataLength < 8 || dataLength - 8 > int.MaxValue)
            return this;
 
        var length = (int)dataLength - 8;
        // The buffer is pooled and returned on dispose, so the decoded record must not keep a
        // reference to it.
        using var buffer = CommunityToolkit.HighPerformance.Buffers.SpanOwner<byte>.Allocate(length);
        // Only the bytes actually read are decoded, so a short read parses a truncated payload
        // rather than trailing pool garbage.
        var payload = ProtoBuf.Serializer.Deserialize<Root>(buffer.Span[..reader.Read(buffer.Span)]);
 
        // The parse returns a copy with the payload set, leaving the original instance untouched.
        return this with
        {
            Payload = payload
        };
    }
 
    /// <summary>
    /// The decoded payload of the atom.
    /// </summary>
    [ProtoBuf.ProtoContract]
    private record Root
    {
        /// <summary>
        /// Field 1 holds the device address that Name exposes.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string? Address { get; init; }
 
        /// <summary>
        /// Firmware identity and hardware fingerprint.
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        public Firmware? Firmware { get; init; }
 
        /// <summary>
        /// MAC address of the device.
        /// </summary>
        [ProtoBuf.ProtoMember(9)]
        public string? MacAddress { get; init; }
 
        /// <summary>
        /// nested <c>device</c> items.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public Device[]? Devices { get; init; }
    }
 
    /// <summary>
    /// The decoded firmware values.
    /// </summary>
    [ProtoBuf.ProtoContract]
    private record Firmware
    {
        /// <summary>
        /// The model of the device.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string? Model { get; init; }
 
        /// <summary>
        /// The serial number of the device.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string? SerialNumber { get; init; }
 
        /// <summary>
        /// The manufacturer of the device.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public string? Manufacturer { get; init; }
    }
 
    /// <summary>
    /// A device is listed in Devices only when both its name and address values are present.
    /// </summary>
    [ProtoBuf.ProtoContract]
    private record Device
    {
        [ProtoBuf.ProtoMember(3)]
        public Identity? Name { get; init; }
 
        [ProtoBuf.ProtoMember(5)]
        public Identity? Address { get; init; }
 
        /// <summary>
        /// Field 100 carries the camera's pixel dimensions.
        /// </summary>
        [ProtoBuf.ProtoMember(100)]
        public Camera? Camera { get; init; }
    }
 
    [ProtoBuf.ProtoContract]
    private record Identity
    {
        [ProtoBuf.ProtoMember(1)]
        public string? Value { get; init; }
    }
 
    [ProtoBuf.ProtoContract]
    private record Camera
    {
        [ProtoBuf.ProtoMember(1)]
        public int Width { get; init; }
 
        [ProtoBuf.ProtoMember(2)]
        public int Height { get; init; }
    }
}
