/*
 * Declares the atom with four-character code "inpt", whose entries are InputStatusEntry values,
 * leaving parsing and element handling to NorderioAtomBase.
 */
using INPUT.Lib.Gps.Norderio;
using INPUT.Lib.CalreroParser.Norderio.Model;
using System;
using System.Buffers;
using System.Linq;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Norderio.Model.Atoms;

public record InptAtom : NorderioAtomBase<InptAtom, InputStatusEntry>
{
    public InptAtom(XElement element = null) : base(element) { }

    public override ReadOnlyMemory<byte> FourCc => "inpt"u8.ToArray();
}
