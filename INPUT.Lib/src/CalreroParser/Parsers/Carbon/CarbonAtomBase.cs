/*
 * Shared base for Carbon atoms: Parse(Stream) seeks to the atom's offset, checks its four-byte
 * marker and hands the reader, now just past the marker, to the derived Parse.
 */
using System;
using System.IO;
using System.Text;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public abstract record CarbonAtomBase(long? Offset)
{
    public abstract uint FourCc { get; }
    public long? Offset { get; init; } = Offset;
    public long? Length { get; init; }
}

public abstract record CarbonAtomBase<TAtom>(long? Offset) : CarbonAtomBase(Offset)
    where TAtom : CarbonAtomBase<TAtom>
{
    protected override Type EqualityContract => typeof(CarbonAtomBase<TAtom>);

    public virtual TAtom Parse(Stream stream)
    {
        // An atom without an offset is returned unchanged, and nothing is read.
        if (this.Offset is not { } offset)
        {
            return (TAtom)this;
        }

        using var reader = new BinaryReader(stream, Encoding.ASCII, true);
        stream.Position = offset;
        Guard.IsEqualTo(reader.ReadUInt32(), FourCc);

        return Parse(reader);
    }
        
    protected abstract TAtom Parse(BinaryReader reader);
}
