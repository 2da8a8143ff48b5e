/*
 * Models a uuid atom by reading the 16-byte identifier after its header into Id. Two static byte
 * sequences are exposed for callers to compare Id against.
 */
using INPUT.Lib.CalreroParser.Mpeg4;
using System;
using System.Buffers;
using System.Linq;
using System.Xml.Linq;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Norderio.Model.Atoms;

public record NorderioUuidAtom : AtomBase<NorderioUuidAtom>
{
    private ReadOnlyMemory<byte> _id;

    public NorderioUuidAtom(XElement element = null) : base(element) { }

    public static ReadOnlyMemory<byte> NorderioUuid { get; } = "NorderioAtom"u8.ToArray().Concat<byte>([0xa2, 0xef, 0xec, 0x79, 0x15, 0x24, 0x70, 0x61]).ToArray();

    /// <summary>
    /// Guid.ToByteArray writes the first three groups little-endian, so these bytes are not in the
    /// order of the text.
    /// </summary>
    public static ReadOnlyMemory<byte> NorderioV2Uuid { get; } = Guid.Parse("41786F6E-4174-6F6D-A2EF-EC7915247061").ToByteArray();

    public ReadOnlyMemory<byte> Id
    {
        get => _id;
        set => _id = value;
    }
    public override ReadOnlyMemory<byte> FourCc => "uuid"u8.ToArray();

    /// <summary>
    /// Takes exactly 16 bytes and returns a copy through a with-expression, so this instance is
    /// left unchanged.
    /// </summary>
    protected override NorderioUuidAtom Parse(BigEndianReader reader)
    {
        return this with { Id = reader.ReadBytes(16) };
    }
}
