using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Norderio.Model;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Utilities;
using ProtoBuf;

namespace INPUT.Lib.Gps.Norderio;

using System.Xml.Linq;

/// <summary>
/// Base for atoms whose payload is a version byte followed by COBS-framed protobuf entries.
/// </summary>
/// <typeparam name="TAtom">The concrete atom type.</typeparam>
/// <typeparam name="TData">The type of the decoded entries.</typeparam>
public abstract record NorderioAtomBase<TAtom, TData> : AtomBase<TAtom>
    where TAtom : AtomBase<TAtom>
{
    protected NorderioAtomBase(XElement? element) : base(element)
    {
    }

    public IReadOnlyList<TData> Data
    {
        get => data;
        init => data = value;
    }

    private readonly IReadOnlyList<TData> data = [];

    protected override TAtom Parse(BigEndianReader reader)
    {
        // An atom without offset or length is returned unparsed.
        if (this is not { Offset: { } offset, Length: { } length })
        {
            return this as TAtom ?? throw new global::System.IO.InvalidDataException();
        }

        // Skips the 8-byte atom header (size and FourCC); the slice covers only the payload.
        using var slice = new SliceStream(reader.BaseStream, offset + 8, length - 8);

        int versionByte = slice.ReadByte();

        // Only payload version 1 is understood; any other value, including -1 for an empty
        // payload, throws.
        if (versionByte != 1)
        {
            throw new InvalidOperationException($"Invalid {typeof(TData)} version {versionByte}");
        }

        // ToList forces full decoding while the slice is still open, since the using disposes it
        // on return.
        var data = slice.CobsDecode<TData>().ToList();
        
        return ((this with { Data = data }) as TAtom)!;
    }
}
