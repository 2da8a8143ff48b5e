/*
 * Parses an H.264 sequence parameter set from a buffer that begins with the four-byte start code
 * 00 00 00 01. DecodeSps checks for the start code, copies the payload into a pooled buffer with
 * emulation prevention bytes removed, and hands it to DecodeH264Sps. That method reads the NAL
 * header and SPS syntax elements in bitstream order with one BitReader. It passes the same reader
 * to Vui.DecodeVui when VUI data is present. Because every field is read positionally, adding or
 * skipping a read shifts all later values. A missing start code returns null, while header or
 * range violations throw InvalidOperationException.
 */
using Norderio.Ffmpeg.Util;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Utilities.H264;


public class Sps
{
    /// <summary>
    /// Only the four-byte start code is accepted here, unlike the three-byte NalHeader.Indicator.
    /// </summary>
    private static readonly byte[] _NalHeader = [0x00, 0x00, 0x00, 0x01];

    public int SpsId { get; private set; }

    public uint ProfileIdc { get; private set; }

    public uint LevelIdc { get; private set; }

    public int ChromaFormatIdc { get; private set; }

    public uint TransformBypass { get; private set; }

    public int Log2MaxFrameNum { get; private set; }

    public int Height { get; private set; }

    public int PicOrderCntType { get; private set; }

    public int Log2MaxPicOrderCountLsb { get; private set; }

    public uint PocCycleLength { get; private set; }

    public int MaxNumRefFrames { get; private set; }

    public bool GapsInFrameNumAllowedFlag { get; private set; }

    public int PicWidthInMbs { get; private set; }

    public int PicHeightInMbs { get; private set; }

    public bool FrameMbsOnlyFlag { get; private set; }

    public bool Direct8X8InferenceFlag { get; private set; }

    public bool FrameCroppingFlag { get; private set; }

    public int FrameCropLeftOffset { get; private set; }

    public int FrameCropRightOffset { get; private set; }

    public int FrameCropTopOffset { get; private set; }

    public int FrameCropBottomOffset { get; private set; }

    public bool VuiParametersPresentFlag { get; private set; }

    public uint NalRefIdc { get; private set; }

    public uint NalUnitType { get; private set; }

    public uint ConstraintSetFlags { get; private set; }

    public int BitDepthChromaMinus8 { get; private set; }

    public bool QPPrimeYZeroTransformBypassFlag { get; private set; }

    public bool SeqScalingMatrixPresentFlag { get; private set; }

    public int NumRefFramesInPicOrderCntCycle { get; private set; }

    public int[]? OffsetForRefFrame { get; private set; }

    public int Width { get; private set; }

    public Vui? Vui { get; private set; }

    public static bool IsValidNal(ReadOnlySpan<byte> streamH264)
    {
        return
            // enough bytes to match NAL header
            streamH264.StartsWith(_NalHeader);
    }

    public static Sps? DecodeSps(ReadOnlySpan<byte> streamH264)
    {
        if (!IsValidNal(streamH264))
            return null;

        int startId = _NalHeader.Length;

        // Skipping the start code makes the slice begin at the NAL header byte that DecodeH264Sps
        // expects first.
        ReadOnlySpan<byte> buf = streamH264.Slice(startId);

        int       bufSize = streamH264.Length;
        // The full input length is an upper bound, since removing emulation bytes only shrinks the
        // data. The pooled memory is released when DecodeSps returns, which is fine because the
        // returned Sps keeps no reference to the span.
        using var owner   = SpanOwner<byte>.Allocate(bufSize);

        //create nal less buffer
        ReadOnlySpan<byte> nalLessBuf = RemoveEmulationPreventionBytes(buf, owner.Span);
        return DecodeH264Sps(nalLessBuf);
    }

    private static Sps? DecodeH264Sps(ReadOnlySpan<byte> buf)
    {
        Sps sps = new Sps();

        var reader = new BitReader(buf);

        long forbiddenZeroBit = reader.Next(1);

        if (forbiddenZeroBit != 0)
            throw new InvalidOperationException("Forbidden zero bit must be zero");

        sps.NalRefIdc = reader.Next(2);

        sps.NalUnitType = reader.Next(5);

        if (sps.NalUnitType != 7) //7 == Sps nal unit
            throw new InvalidOperationException("SPS must have a Nal Unit Type of 7");

        sps.ProfileIdc = reader.Next(8);
        // The six constraint_set flags are packed with the first flag read in bit 0. Bits read as
        // 1,0,0,0,0,0 therefore give ConstraintSetFlags 1.
        sps.ConstraintSetFlags = 0;
        sps.ConstraintSetFlags |= reader.Next(1) << 0;
        sps.ConstraintSetFlags |= reader.Next(1) << 1;
        sps.ConstraintSetFlags |= reader.Next(1) << 2;
        sps.ConstraintSetFlags |= reader.Next(1) << 3;
        sps.ConstraintSetFlags |= reader.Next(1) << 4;
        sps.ConstraintSetFlags |= reader.Next(1) << 5;

        long reservedZero2Bits = reader.Next(2);

        if (reservedZero2Bits != 0)
            throw new InvalidOperationException("Reserved zero 2 Bits must be zero");

        //0-255
        sps.LevelIdc = reader.Next(8);

        sps.SpsId = reader.UnsignedEncode();

        // Only these profile_idc values carry chroma format, bit depth and scaling list fields.
        // For every other profile the defaults are chroma_format_idc 1 (4:2:0) and 8-bit chroma.
        switch (sps.ProfileIdc)
        {
            case 44:
            case 83:
            case 86:
            case 100:
            case 110:
            case 118:
            case 122:
            case 128:
            case 138:
            case 144:
            case 244:
                sps.ChromaFormatIdc = reader.UnsignedEncode();

                if (sps.ChromaFormatIdc == 3)
                    reader.Next(1); // flag_separate_colour_plane_flag

                reader.UnsignedEncode(); // bit_depth_luma_minus8

                sps.BitDepthChromaMinus8 = reader.UnsignedEncode();
                sps.QPPrimeYZeroTransformBypassFlag = Convert.ToBoolean(reader.Next(1));
                sps.SeqScalingMatrixPresentFlag = Convert.ToBoolean(reader.Next(1));

                if (sps.SeqScalingMatrixPresentFlag == true)
                {
                    // There are 8 scaling lists, or 12 when chroma_format_idc is 3 (4:4:4).
                    int listCount = sps.ChromaFormatIdc != 3 ? 8 : 12;

                    for (int scalingI = 0; scalingI < listCount; scalingI++)
                    {
                        if (Convert.ToBoolean(reader.Next(1)))
                        {
                            int lastScale = 8;
                            int nextScale = 8;
                            // The first six lists are 4x4 (16 entries), and the rest are 8x8 (64
                            // entries).
                            int sizeOfScalingList = scalingI < 6 ? 16 : 64;

                            for (int scalingJ = 0; scalingJ < sizeOfScalingList; scalingJ++)
                            {
                                if (nextScale != 0)
                                {
                                    int deltaScale = reader.SignedEncode();
                                    // The sum wraps modulo 256: lastScale 8 with delta -10 gives
                                    // (8 - 10 + 256) & 0xff = 254. The list values are computed
                                    // only to advance the reader and are not stored.
                                    nextScale = ((lastScale + deltaScale) + 256) & 0xff;
                                }

                                // Once nextScale reaches 0, no further deltas are read for this
                                // list, and the remaining entries repeat lastScale.
                                lastScale = nextScale == 0 ? lastScale : nextScale;
                            }
                        }
                    }
                }

                break;
            default:
                sps.ChromaFormatIdc = 1;
                sps.BitDepthChromaMinus8 = 0;
                break;
        }

        // The coded value is log2_max_frame_num_minus4, so 4 is added back. The same applies to
        // the POC LSB length below.
        sps.Log2MaxFrameNum = reader.UnsignedEncode() + 4;
        sps.PicOrderCntType = reader.UnsignedEncode();

        if (sps.PicOrderCntType == 0)
        {
            sps.Log2MaxPicOrderCountLsb = reader.UnsignedEncode() + 4;
        }
        else if (sps.PicOrderCntType == 1)
        {
            // These three fields are read and discarded to keep the reader aligned: the delta flag
            // and two signed offsets.
            Convert.ToBoolean(reader.Next(1));
            reader.SignedEncode();
            reader.SignedEncode();
            sps.NumRefFramesInPicOrderCntCycle = reader.UnsignedEncode();

            // The range is enforced before allocating, so OffsetForRefFrame has at most 255
            // entries.
            if (sps.NumRefFramesInPicOrderCntCycle is < 0 or > 255)
                throw new InvalidOperationException("num_ref_frames_in_pic_order_cnt_cycle must be in the range 0 to 255");

            sps.OffsetForRefFrame = new int[sps.NumRefFramesInPicOrderCntCycle];

            for (int i = 0; i < sps.NumRefFramesInPicOrderCntCycle; i++)
            {
                sps.OffsetForRefFrame[i] = reader.SignedEncode();
            }
        }

        sps.MaxNumRefFrames = reader.UnsignedEncode();
        sps.GapsInFrameNumAllowedFlag = Convert.ToBoolean(reader.Next(1));
        // Sizes are coded minus one, in macroblocks. A coded width of 119 gives 120 macroblocks,
        // and 120 * 16 = 1920 pixels.
        sps.PicWidthInMbs = reader.UnsignedEncode() + 1;
        sps.PicHeightInMbs = reader.UnsignedEncode() + 1;

        // Width and Height are the full macroblock-aligned size; crop offsets are stored but not
        // subtracted here.
        sps.Width = sps.PicWidthInMbs * 16;
        sps.Height = sps.PicHeightInMbs * 16;

        sps.FrameMbsOnlyFlag = Convert.ToBoolean(reader.Next(1));

        if (!sps.FrameMbsOnlyFlag)
        {
            // The extra flag is read and discarded. As an example, a coded height of 33 gives 34
            // map units, 34 * 16 = 544, doubled to 1088.
            reader.Next(1);
            // The height was coded in map units, which cover two macroblock rows each here.
            sps.Height *= 2;
        }

        sps.Direct8X8InferenceFlag = Convert.ToBoolean(reader.Next(1));
        sps.FrameCroppingFlag = Convert.ToBoolean(reader.Next(1));

        if (sps.FrameCroppingFlag)
        {
            sps.FrameCropLeftOffset = reader.UnsignedEncode();
            sps.FrameCropRightOffset = reader.UnsignedEncode();
            sps.FrameCropTopOffset = reader.UnsignedEncode();
            sps.FrameCropBottomOffset = reader.UnsignedEncode();
        }

        sps.VuiParametersPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (sps.VuiParametersPresentFlag)
        {
            // The reader is passed by ref so VUI parsing continues from the current bit position.
            sps.Vui = Vui.DecodeVui(ref reader);
        }

        return sps;
    }


    /// <summary>
    /// Copies source into dest, dropping each 03 byte that directly follows 00 00; for example, 00
    /// 00 03 01 becomes 00 00 01. Scanning resumes after the dropped byte, so 00 00 03 00 00 03
    /// loses both 03s. dest must be at least as long as source.
    /// </summary>
    private static ReadOnlySpan<byte> RemoveEmulationPreventionBytes(ReadOnlySpan<byte> source, Span<byte> dest)
    {
        int nalOffset = 0;
        int nalLessOffset = 0;
        //do we have 3 byte integer in NAL .. see 7.3.1 NAL unit syntax from ISO/IEC 14496-10 2014

        while (nalOffset + 2 < source.Length)
        {
            if (source[nalOffset] == 0 && source[nalOffset + 1] == 0 && source[nalOffset + 2] == 3)
            {
                //save 2 bytes
                dest[nalLessOffset++] = source[nalOffset++];
                dest[nalLessOffset++] = source[nalOffset++];
                nalOffset++;
            }
            else
            {
                dest[nalLessOffset++] = source[nalOffset++];
            }
        }

        // The last two bytes cannot start a three-byte pattern, so they are copied unchanged.
        while (nalOffset < source.Length)
        {
            dest[nalLessOffset++] = source[nalOffset++];
        }

        //create nal less buffer
        return
            // nalLess, NALBuffer is capable of holding the entire frame
            // but only yielding the actual count of bytes read so far
            dest.Slice(0, nalLessOffset);
    }
}
