/*
 * Declares the atom with four-character code "info", whose entries are CameraInfoEntry values,
 * leaving parsing and element handling to NorderioAtomBase.
 */
using INPUT.Lib.Gps.Norderio;
using INPUT.Lib.CalreroParser.Norderio.Model;
using System;
using System.Buffers;
using System.Linq;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Norderio.Model.Atoms;

public record InfoAtom : NorderioAtomBase<InfoAtom, CameraInfoEntry>
{
    public InfoAtom(XElement element = null) : base(element) { }

    public override ReadOnlyMemory<byte> FourCc => "info"u8.ToArray();
}
