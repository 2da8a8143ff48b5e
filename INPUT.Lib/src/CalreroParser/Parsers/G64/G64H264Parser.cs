/*
 * Turns the RTP packets inside each G64 frame into H.264 NAL units, each preceded by
 * NalHeader.Indicator, and returns them as memory pieces from the Parse override of G64RtpParser.
 * The base Packets helper splits each frame into header and payload pairs. Payload type 103
 * packets are read as text for sprop-parameter-sets, which are decoded once per parser instance.
 * Other packets are unpacked as single NAL, STAP-A or FU-A units as laid out in RFC 6184. Raw is a
 * second video parser that keeps the base class parsing unchanged.
 */
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal record G64H264Parser(BinaryReader reader, IReadOnlyList<G64Frame> frames)
    : G64RtpParser(reader, frames)
{
    // Codes: https://datatracker.ietf.org/doc/html/rfc6184#section-6
    // Encoding: https://www.h264encoder.com/blog/lossy-encoding-techniques/
    private bool _SpropExtracted;
    public override CalreroParsedSegmentType SegmentType { get; } = CalreroParsedSegmentType.Video;
    /// <summary>
    /// Standard one-byte H.264 NAL headers that are put in front of a frame whose first NAL byte is
    /// not valid: nal_ref_idc 3 with type 5 (IDR slice) for key frames, and nal_ref_idc 2 with type
    /// 1 (non-IDR slice) for other frames.
    /// </summary>
    private static ReadOnlyMemory<byte> IdrNalHeader { get; } = new byte[] { 0b011_00101 };
    private static ReadOnlyMemory<byte> PFrameNalHeader { get; } = new byte[] { 0b010_00001 };


    protected override IEnumerable<ReadOnlyMemory<byte>> Parse(G64Frame frame, ReadOnlyMemory<byte> data)
    {
        // Reset for each frame; once an FU-A start or the first single NAL packet has emitted an
        // indicator, later single NAL payloads of the same frame are appended without one.
        var sentFrameNal = false;
        foreach (var (header, payload) in Packets(data))
        {
            // Packets with RTP payload type 4 are dropped.
            if (header.PayloadType == 4)
            {
                continue;
            }

            if (header.PayloadType == 103)
            {
                // _SpropExtracted is kept on the parser instance, so the decoded sets are emitted
                // only once; if no set decodes, later type 103 packets are tried again.
                if (_SpropExtracted)
                {
                    continue;
                }

                var extractedAnySprop = false;
                foreach (var paramSet in ExtractSpropParameterSets(payload))
                {
                    extractedAnySprop = true;
                    yield return NalHeader.Indicator;
                    yield return paramSet;
                }

                if (extractedAnySprop)
                {
                    _SpropExtracted = true;
                }

                continue;
            }

            // A payload is skipped unless the low five bits of its first byte name one of the
            // types that IsValidNalHeader accepts.
            if (!IsValidNalHeader(payload))
            {
                continue;
            }

            var nal = new NalHeader(payload.Span[0]);

            if (nal.Type is NalUnitType.Sps or NalUnitType.Pps or NalUnitType.Sei)
            {
                yield return NalHeader.Indicator;
                yield return payload;
                continue;
            }

            if (nal.Type == NalUnitType.StapA)
            {
                // STAP-A: after the one-byte header, each unit is a 16-bit big-endian size
                // followed by that many bytes. For example, a 10-byte payload with size 4 at
                // offset 1 yields bytes 3–6 and moves on to offset 7. The loop stops on a zero
                // size or on a size that runs past the end.
                var offset = 1;
                while (offset + 2 < payload.Length)
                {
                    var nalSize = BinaryPrimitives.ReadUInt16BigEndian(payload.Span[offset..]);
                    offset += sizeof(ushort);

                    if (nalSize <= 0 || offset + nalSize > payload.Length )
                    {
                        break;
                    }

                    yield return NalHeader.Indicator;
                    yield return payload.Slice(offset, nalSize);
                    offset += nalSize;
                }

                continue;
            }

            if (nal.Type == NalUnitType.FuA)
            {
                if (payload.Length < 2)
                {
                    continue;
                }

                // The top bit of the FU header is the start flag. The rebuilt header keeps the F
                // and NRI bits of the FU indicator and takes the type from the FU header, so
                // indicator 0x7C with FU header 0x85 gives 0x65. Every fragment then drops its two
                // FU bytes, so the pieces join into one NAL unit.
                var fuHeader = payload.Span[1];
                if ((fuHeader & 0x80) != 0)
                {
                    sentFrameNal = true;
                    yield return NalHeader.Indicator;
                    yield return new[] { (byte)((payload.Span[0] & 0b1110_0000) | (fuHeader & 0b1_1111)) };
                }

                yield return payload[2..];
                continue;
            }

            // The first single NAL packet of the frame gets the indicator; when NalHeader reports
            // its byte as not valid, a header chosen by the G64 key-frame flag is inserted.
            if (!sentFrameNal)
            {
                sentFrameNal = true;
                yield return NalHeader.Indicator;

                if (!nal.IsValid)
                {
                    yield return frame.IsKeyFrame ? IdrNalHeader : PFrameNalHeader;
                }
            }

            // Types 1–16 without the forbidden bit keep their own header byte; any other payload
            // loses its first two bytes.
            var amountToSlice =
                !nal.Forbidden &&
                (int)nal.Type is >= 1 and <= 16
                    ? 0
                    : 2; // Skip NAL header.

            yield return payload[amountToSlice..];
        }
    }

    /// <summary>
    /// The value runs from the end of the prefix to the first CR or LF, or to the end of the
    /// payload. It is split on commas, and each part is trimmed and Base64-decoded. Blank,
    /// undecodable or empty parts are skipped, so "A, ,B" yields the decoded A and B.
    /// </summary>
    private static IEnumerable<ReadOnlyMemory<byte>> ExtractSpropParameterSets(ReadOnlyMemory<byte> payload)
    {
        ReadOnlySpan<byte> prefix = "sprop-parameter-sets="u8;
        var prefixIndex = payload.Span.IndexOf(prefix);
        if (prefixIndex < 0)
        {
            yield break;
        }

        var valueMemory = payload[(prefixIndex + prefix.Length)..];
        var separatorIndex = valueMemory.Span.IndexOfAny((byte)'\r', (byte)'\n');
        if (separatorIndex >= 0)
        {
            valueMemory = valueMemory[..separatorIndex];
        }

        var value = Encoding.ASCII.GetString(valueMemory.Span);
        var parts = value.Split(',');

        foreach (var part in parts)
        {
            if (string.IsNullOrWhiteSpace(part))
            {
                continue;
            }

            byte[] parameterSet;
            try
            {
                parameterSet = Convert.FromBase64String(part.Trim());
            }
            catch (FormatException)
            {
                continue;
            }

            if (parameterSet.Length == 0)
            {
                continue;
            }

            yield return parameterSet;
        }
    }

    internal static bool IsValidNalHeader(ReadOnlyMemory<byte> payload)
    {
        // The type comes from NalHeader.TypeMask. SEI is not among the accepted types, and the
        // payload must hold at least one byte.
        var nalType = payload.Span[0] & NalHeader.TypeMask;
        return nalType
            is (int)NalUnitType.NonIdrFrame
            or (int)NalUnitType.StapA
            or (int)NalUnitType.FuA
            or (int)NalUnitType.FuB
            or (int)NalUnitType.Sps
            or (int)NalUnitType.Pps;
    }

    /// <summary>
    /// Sets only the video segment type; all parsing comes from G64RtpParser.
    /// </summary>
    public record Raw(BinaryReader reader, IReadOnlyList<G64Frame> frames)
        : G64RtpParser(reader, frames)
    {

        public override CalreroParsedSegmentType SegmentType { get; } = CalreroParsedSegmentType.Video;
    }
}
