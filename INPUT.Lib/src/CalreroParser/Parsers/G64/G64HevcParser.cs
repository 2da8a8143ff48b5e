/*
 * Rebuilds H.265 NAL units from the RTP packets of each G64 frame and writes HevcHeader.StartCode
 * before each unit. VPS, SPS and PPS pass through whole. SEI and payload type 103 packets are
 * dropped. Slice data has its RTP header bytes stripped, and a header from HevcHeader.ToHeader is
 * placed in front whenever a new unit begins.
 */
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal record G64HevcParser(BinaryReader reader, IReadOnlyList<G64Frame> frames)
    : G64RtpParser(reader, frames)
{
    // For the full spec see http://www.itu.int/rec/T-REC-H.265-201504-I/en
    // From GstRTPH265Depay

    public override CalreroParsedSegmentType SegmentType { get; } = CalreroParsedSegmentType.Video;

    protected override IEnumerable<ReadOnlyMemory<byte>> Parse(G64Frame frame, ReadOnlyMemory<byte> data)
    {
        var sentFrameNal = false;
        foreach (var (header, payload) in Packets(data))
        {
            if (header.PayloadType == 103)
            {
                continue;
            }

            var nal = new HevcHeader(payload.Span);
            if (nal.Type is HevcNalUnitType.Sei or HevcNalUnitType.SeiSuffix)
            {
                continue;
            }

            if (nal.Type is HevcNalUnitType.Vps or HevcNalUnitType.Sps or HevcNalUnitType.Pps)
            {
                // Write all of them.
                yield return HevcHeader.StartCode;
                yield return payload;
                continue;
            }

            var unit = new FragmentationUnit(payload.Span);
            // A unit starts on the first payload of the frame, on a type 49 fragmentation unit
            // marked Start, or on a TRAIL_R or IDR slice. Fragments use the NAL type they carry,
            // and other packets use the type that FragmentationUnit reads.
            if (sentFrameNal == false ||
                unit is { UnitType: HevcNalUnitType.Unspecified49, PacketType: PacketType.Start } ||
                nal.Type is HevcNalUnitType.CodedSliceTrailR or HevcNalUnitType.CodedSliceIdr)
            {
                sentFrameNal = true;
                yield return HevcHeader.StartCode;

                var nalType =
                    unit.UnitType == HevcNalUnitType.Unspecified49
                        ? unit.NalType
                        : unit.UnitType;

                yield return HevcHeader.ToHeader(nalType);
            }

            // When both 0x60 bits are set, the type field is 48 or higher, so a third byte is
            // dropped. An FU starting with 0x62 loses 3 bytes, and a TRAIL_R header 0x02 loses 2.
            var amountToSlice =
                (payload.Span[0] & (1 << 5 | 1 << 6)) == (1 << 5 | 1 << 6) &&
                nal.Type is not (HevcNalUnitType.CodedSliceTrailR or HevcNalUnitType.CodedSliceIdr)
                    ? 3
                    : 2; // Skip NAL header.

            yield return payload[amountToSlice..];
        }
    }
}
