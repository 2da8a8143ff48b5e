/*
 * Declares the atom with four-character code "vmet", whose entries are VideoMetadataEntry values
 * handled by NorderioAtomBase.
 */
using INPUT.Lib.Gps.Norderio;
using System;
using System.Linq;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Norderio.Model.Atoms;

public record VmetAtom : NorderioAtomBase<VmetAtom, VideoMetadataEntry>
{
    public VmetAtom(XElement element = null) : base(element) { }

    public override ReadOnlyMemory<byte> FourCc => "vmet"u8.ToArray();
}
