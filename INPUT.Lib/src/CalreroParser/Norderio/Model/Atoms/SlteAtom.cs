/*
 * Declares the atom with four-character code "slte" holding BeaconEntry items, parsed by
 * NorderioAtomBase.
 */
using INPUT.Lib.Gps.Norderio;
using System;

using System.Xml.Linq;


namespace INPUT.Lib.CalreroParser.Norderio.Model.Atoms;

public record SlteAtom : NorderioAtomBase<SlteAtom, BeaconEntry>
{
    public SlteAtom(XElement element = null) : base(element) { }

    public override ReadOnlyMemory<byte> FourCc => "slte"u8.ToArray();
}
