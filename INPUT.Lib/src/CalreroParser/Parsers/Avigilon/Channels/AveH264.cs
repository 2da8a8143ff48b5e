/*
 * Writes the H.264 SPS and PPS, kept as base64 strings, in front of stream output, each preceded
 * by the NAL indicator bytes.
 */
using System.Text;
using INPUT.Lib.CalreroParser.Utilities.H264;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

public record AveH264(String Sps, String Pps)
    : AveVideoChannel
{
    public override BinaryWriter Header(Stream stream, AveFrame packet)
    {
        stream.Write(NalHeader.Indicator.Span);
        stream.Write(Convert.FromBase64String(Sps).AsSpan());

        stream.Write(NalHeader.Indicator.Span);
        stream.Write(Convert.FromBase64String(Pps).AsSpan());

        // leaveOpen is true, so disposing the writer leaves the caller's stream open.
        return new BinaryWriter(stream, Encoding.ASCII, true);
    }
}
