/*
 * Handles HEVC video: writes the stored VPS, SPS and PPS as start-code-prefixed units, and
 * rebuilds a start-code stream from the fragments base.Read yields.
 */
using System.Text;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

internal record AveHevc(ReadOnlyMemory<Byte> Vps, ReadOnlyMemory<Byte> Sps, ReadOnlyMemory<Byte> Pps)
    : AveVideoChannel
{
    public AveHevc(String vps, String sps, String pps)
        : this(Convert.FromBase64String(vps), Convert.FromBase64String(sps), Convert.FromBase64String(pps))
    {
    }

    public override BinaryWriter Header(Stream stream, AveFrame packet)
    {
        // Skips empty parameter sets, so a channel without a VPS writes only SPS and PPS.
        foreach (var bytes in new[] { Vps, Sps, Pps }.Where(bytes => !bytes.IsEmpty))
        {
            stream.Write(HevcHeader.StartCode.Span);
            stream.Write(bytes.Span);
        }

        return new BinaryWriter(stream, Encoding.ASCII, true);
    }

    public override IEnumerable<ReadOnlyMemory<byte>> Read(AveFrame frame, Stream stream)
    {
        foreach (var fragment in base.Read(frame, stream))
        {
            var span = fragment.Span;
            // Passes fragments through unchanged if they already begin with a 4- or 3-byte start
            // code, or are too short to hold the 3-byte unit header.
            if (span.Length >= 4 && span[..4] is [0, 0, 0, 1]
                || span.Length >= 3 && span[..3] is [0, 0, 1]
                || span.Length < 3)
            {
                yield return fragment;
                continue;
            }

            var unit = new FragmentationUnit(span[..3]);
            switch (unit.UnitType)
            {
                // Whole units of the listed types only need a start code in front.
                case var type when (Int32)type is >= 0 and <= 9 or >= 16 and <= 21 or >= 32 and <= 40:
                    yield return HevcHeader.StartCode;
                    yield return fragment;
                    break;
                // A starting fragment gets a start code and a rebuilt NAL header from
                // unit.NalType, then its payload after the 3-byte header.
                case HevcNalUnitType.Unspecified49 when unit.PacketType == PacketType.Start:
                    yield return HevcHeader.StartCode;
                    yield return HevcHeader.ToHeader(unit.NalType);
                    yield return fragment.Slice(3);
                    break;
                // A later fragment of the same unit adds only its payload, so the pieces join into
                // one unit after the start fragment.
                case HevcNalUnitType.Unspecified49:
                    yield return fragment.Slice(3);
                    break;
                default:
                    yield return fragment;
                    break;
            }
        }
    }
}
