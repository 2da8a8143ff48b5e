/*
 * Atom with four-character code locd, whose payload decodes into a list of GpsEntry values.
 */
using System;
using System.Linq;
using INPUT.Lib.CalreroParser.Norderio.Model;

namespace INPUT.Lib.Gps.Norderio;

using System.Xml.Linq;

public record LocdAtom : NorderioAtomBase<LocdAtom, GpsEntry>
{
    public LocdAtom(XElement? element = null) : base(element)
    {
    }

    public override ReadOnlyMemory<byte> FourCc => "locd"u8.ToArray();
}
