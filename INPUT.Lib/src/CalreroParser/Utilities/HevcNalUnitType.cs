/*
 * H.265 NAL unit types: the six-bit field in the two-byte NAL header, with values 0 to 63, plus
 * Invalid.
 */
namespace INPUT.Lib.CalreroParser.Utilities;

internal enum HevcNalUnitType
{
    CodedSliceTrailN = 0,
    CodedSliceTrailR = 1,
    CodedSliceTrailTSan = 2,
    CodedSliceTrailTLa = 3,
    CodedSliceSTSan = 4,
    CodedSliceSTSar = 5,
    CodedSliceRadLN = 6,
    CodedSliceDlp = 7,
    CodedSliceRasLN = 8,
    CodedSliceTfd = 9,
    Reserved10 = 10,
    Reserved11 = 11,
    Reserved12 = 12,
    Reserved13 = 13,
    Reserved14 = 14,
    Reserved15 = 15,
    /// <summary>
    /// In H.265, 16 to 21 are the random-access picture types, and 22 and 23 are reserved for that
    /// class.
    /// </summary>
    CodedSliceBla = 16,
    CodedSliceBlaNT = 17,
    CodedSliceBlaNLP = 18,
    /// <summary>
    /// Worked example: a first header byte of 0x26 gives (0x26 &gt;&gt; 1) &amp; 0x3F = 19, which
    /// is this member.
    /// </summary>
    CodedSliceIdr = 19,
    CodedSliceNlp = 20,
    CodedSliceCra = 21,
    Reserved22 = 22,
    Reserved23 = 23,
    Reserved24 = 24,
    Reserved25 = 25,
    Reserved26 = 26,
    Reserved27 = 27,
    Reserved28 = 28,
    Reserved29 = 29,
    Reserved30 = 30,
    Reserved31 = 31,
    Vps = 32,
    Sps = 33,
    Pps = 34,
    AccessUnitDelimiter = 35,
    Eos = 36,
    Eob = 37,
    FillerData = 38,
    Sei = 39,
    SeiSuffix = 40,
    Reserved41 = 41,
    Reserved42 = 42,
    Reserved43 = 43,
    Reserved44 = 44,
    Reserved45 = 45,
    Reserved46 = 46,
    Reserved47 = 47,
    Unspecified48 = 48,
    Unspecified49 = 49,
    Unspecified50 = 50,
    Unspecified51 = 51,
    Unspecified52 = 52,
    Unspecified53 = 53,
    Unspecified54 = 54,
    Unspecified55 = 55,
    Unspecified56 = 56,
    Unspecified57 = 57,
    Unspecified58 = 58,
    Unspecified59 = 59,
    Unspecified60 = 60,
    Unspecified61 = 61,
    Unspecified62 = 62,
    Unspecified63 = 63,
    /// <summary>
    /// A six-bit field can never produce 64, so Invalid never collides with a parsed type.
    /// </summary>
    Invalid = 64
}
