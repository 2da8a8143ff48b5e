/*
 * Wraps raw identifier bytes as the protobuf message named UUID, carrying them in field 1.
 */
using INPUT.Lib.Extensions;
using ProtoBuf;
using System;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract(Name = "UUID")]
public record Uuid
{
    private readonly ReadOnlyMemory<byte> _bytes;

    [ProtoMember(1, Name = "bytes")]
    public ReadOnlyMemory<byte> Bytes
    {
        get => _bytes;
        init => _bytes = value;
    }
}
