/*
 * Decodes the VUI parameters that follow an SPS, continuing on the caller's BitReader. Optional
 * groups are read in a fixed order, each behind its present flag: aspect ratio, overscan, video
 * signal type, colour description, chroma location, timing, two HRD blocks via Hrd.DecodeHrd, pic
 * struct, and bitstream restriction. Some values are normalized on the way: a zero SAR denominator
 * becomes 1:1, unspecified colour values become BT.709, and NumReorderFrames is capped at 16.
 * Parsing stops early if the reader has nothing left before the bitstream restriction group.
 */
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.CalreroParser.Utilities.H264;

public class Vui
{
    /// <summary>
    /// Indexed by aspect_ratio_idc. For example, idc 2 gives SarNum 12 and SarDen 11, while idc 0
    /// gives 0/1.
    /// </summary>
    private static readonly AVRational[] _AvcSampleAspectRatio =
    [
        new AVRational { num = 0, den = 1 },
        new AVRational { num = 1, den = 1 },
        new AVRational { num = 12, den = 11 },
        new AVRational { num = 11, den = 10 },
        new AVRational { num = 11, den = 16 },
        new AVRational { num = 33, den = 40 },
        new AVRational { num = 11, den = 24 },
        new AVRational { num = 11, den = 20 },
        new AVRational { num = 11, den = 32 },
        new AVRational { num = 33, den = 80 },
        new AVRational { num = 11, den = 18 },
        new AVRational { num = 11, den = 15 },
        new AVRational { num = 64, den = 33 },
        new AVRational { num = 99, den = 160 },
        new AVRational { num = 3, den = 4 },
        new AVRational { num = 2, den = 3 },
        new AVRational { num = 1, den = 2 }
    ];

    public bool AspectRatioInfoPresentFlag { get; private set; }

    public uint AspectRatioIdc { get; private set; }

    public uint SarDen { get; private set; }

    public uint SarNum { get; private set; }

    public bool OverscanInfoPresentFlag { get; private set; }

    public bool ChromaLocationInfoPresentFlag { get; private set; }

    public int ChromaLocationTop { get; private set; }

    public int ChromaLocationBottom { get; private set; }

    public bool OverscanAppropriateFlag { get; private set; }

    public bool VideoSignalTypePresentFlag { get; private set; }

    public uint VideoFormat { get; private set; }

    public bool ColourDescriptionPresentFlag { get; private set; }

    public ColorPrimaries ColorPrimaries { get; private set; }

    public ColorTransferCharacteristic ColorTrc { get; private set; }

    public ColorSpace ColorSpace { get; private set; }

    public bool TimingInfoPresentFlag { get; private set; }

    public long NumUnitsInTick { get; private set; }

    public long TimeScale { get; private set; }

    public bool FixedFrameRateFlag { get; private set; }


    /// <summary>
    ///     True if video has full range of colors
    /// </summary>
    public bool VideoFullRangeFlag { get; private set; }

    public bool NalHrdParametersPresentFlag { get; private set; }


    public bool VclNalHrdParametersPresentFlag { get; private set; }

    public Hrd? Hrd { get; private set; }

    public Hrd? VclNalHrd { get; private set; }

    public bool LowDelayHrdFlag { get; private set; }

    public bool PicStructPresentFlag { get; private set; }

    public bool BitstreamRestrictionFlag { get; private set; }

    public bool MotionVectorsOverPicBoundariesFlag { get; private set; }

    public int MaxBytesPerPicDenom { get; private set; }

    public int MaxBitsPerMbDenom { get; private set; }

    public int Log2MaxMvLengthHorizontal { get; private set; }

    public int Log2MaxMvLengthVertical { get; private set; }

    public int NumReorderFrames { get; private set; }

    public int MaxDecFrameBuffering { get; private set; }

    internal static Vui DecodeVui(ref BitReader reader)
    {
        var vui = new Vui();

        vui.AspectRatioInfoPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.AspectRatioInfoPresentFlag)
        {
            vui.AspectRatioIdc = reader.Next(8);
            // The value 255 means the ratio is coded explicitly as two 16-bit fields instead of
            // coming from the table.
            if (vui.AspectRatioIdc == 255)
            {
                vui.SarNum = reader.Next(16);
                vui.SarDen = reader.Next(16);
            }
            else if (vui.AspectRatioIdc < _AvcSampleAspectRatio.Length)
            {
                AVRational sar = _AvcSampleAspectRatio[vui.AspectRatioIdc];
                vui.SarNum = (uint)sar.num;
                vui.SarDen = (uint)sar.den;
            }
        }

        // This catches a missing aspect ratio, an idc outside the table, or an explicit zero
        // denominator. Idc 0 is not caught, because its denominator is 1 and SarNum stays 0.
        if (vui.SarDen == 0)
        {
            vui.SarNum = 1;
            vui.SarDen = 1;
        }


        vui.OverscanInfoPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.OverscanInfoPresentFlag)
        {
            vui.OverscanAppropriateFlag = Convert.ToBoolean(reader.Next(1));
        }

        vui.VideoSignalTypePresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.VideoSignalTypePresentFlag)
        {
            vui.VideoFormat = reader.Next(3);
            vui.VideoFullRangeFlag = Convert.ToBoolean(reader.Next(1));
        }

        vui.ColourDescriptionPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.ColourDescriptionPresentFlag)
        {
            vui.ColorPrimaries = (ColorPrimaries)reader.Next(8);
            vui.ColorTrc = (ColorTransferCharacteristic)reader.Next(8);
            vui.ColorSpace = (ColorSpace)reader.Next(8);

            // The BT.709 substitution happens only when a colour description was present.
            // Otherwise these properties keep their default values.
            if (vui.ColorPrimaries == ColorPrimaries.Unspecified)
                vui.ColorPrimaries = ColorPrimaries.BT709;

            if (vui.ColorTrc == ColorTransferCharacteristic.Unspecified)
                vui.ColorTrc = ColorTransferCharacteristic.BT709;

            if (vui.ColorSpace == ColorSpace.Unspecified)
                vui.ColorSpace = ColorSpace.BT709;
        }

        vui.ChromaLocationInfoPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.ChromaLocationInfoPresentFlag)
        {
            vui.ChromaLocationTop = reader.UnsignedEncode();
            vui.ChromaLocationBottom = reader.UnsignedEncode();
        }

        vui.TimingInfoPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.TimingInfoPresentFlag)
        {
            // Each 32-bit field is stored in a long so the full unsigned range fits.
            vui.NumUnitsInTick = reader.Next(32);
            vui.TimeScale = reader.Next(32);
            vui.FixedFrameRateFlag = Convert.ToBoolean(reader.Next(1));
        }

        vui.NalHrdParametersPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.NalHrdParametersPresentFlag)
        {
            // The NAL and VCL HRD blocks are decoded into separate objects from the same reader,
            // in that order.
            vui.Hrd = Hrd.DecodeHrd(ref reader);
        }

        vui.VclNalHrdParametersPresentFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.VclNalHrdParametersPresentFlag)
        {
            vui.VclNalHrd = Hrd.DecodeHrd(ref reader);
        }

        // The low-delay flag exists in the bitstream only when at least one HRD block was present.
        if (vui.NalHrdParametersPresentFlag || vui.VclNalHrdParametersPresentFlag)
            vui.LowDelayHrdFlag = Convert.ToBoolean(reader.Next(1));


        vui.PicStructPresentFlag = Convert.ToBoolean(reader.Next(1));


        // When the reader has nothing left, the bitstream restriction fields keep their defaults
        // (false and 0).
        if (reader.Remaining <= 0)
            return vui;

        vui.BitstreamRestrictionFlag = Convert.ToBoolean(reader.Next(1));

        if (vui.BitstreamRestrictionFlag)
        {
            vui.MotionVectorsOverPicBoundariesFlag = Convert.ToBoolean(reader.Next(1));
            vui.MaxBytesPerPicDenom = reader.UnsignedEncode();
            vui.MaxBitsPerMbDenom = reader.UnsignedEncode();
            vui.Log2MaxMvLengthHorizontal = reader.UnsignedEncode();
            vui.Log2MaxMvLengthVertical = reader.UnsignedEncode();
            vui.NumReorderFrames = reader.UnsignedEncode();
            vui.MaxDecFrameBuffering = reader.UnsignedEncode();

            // A negative remainder means the reads ran past the end of the data. Only
            // NumReorderFrames and the flag are reset, and the other restriction fields keep what
            // was read.
            if (reader.Remaining < 0)
            {
                vui.NumReorderFrames = 0;
                vui.BitstreamRestrictionFlag = false;
            }

            // For example, a decoded value of 20 becomes 16.
            if (vui.NumReorderFrames > 16)
            {
                vui.NumReorderFrames = 16; // max_dec_frame_buffering shall be less than MaxDpbSize
            }
        }

        return vui;
    }
}
