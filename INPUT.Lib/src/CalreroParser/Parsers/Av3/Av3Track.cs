using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Lib.CalreroParser.Mpeg4;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// One moov/trak of an AV3 body: its samples (from the MP4 sample tables) and its psmh box, which
/// holds one timestamp per sample.
/// </summary>
internal record Av3Track : AtomBase<Av3Track>
{
    public Av3Track(XElement? element = null) : base(element)
    {
        Track = new MpegTrack(element);
        Psmh = new PsmhAtom(element?.XPathSelectElement(".//psmh"));
    }

    public MpegTrack Track { get; init; }

    public PsmhAtom Psmh { get; init; }

    public IReadOnlyList<MpegTrack.Frame> Frames => Track.Frames;

    public override ReadOnlyMemory<byte> FourCc => "trak"u8.ToArray();

    protected override Av3Track Parse(BigEndianReader reader)
        => this with { Track = Track.Parse(reader.BaseStream), Psmh = Psmh.Parse(reader.BaseStream) };
}
