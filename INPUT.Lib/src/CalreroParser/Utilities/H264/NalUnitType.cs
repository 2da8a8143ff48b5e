/*
 * H.264 NAL unit type numbers from the five-bit header field, plus 24, 28 and 29, the aggregation
 * and fragmentation packet types used when H.264 is carried over RTP.
 */
using System.ComponentModel;

namespace INPUT.Lib.CalreroParser.Utilities.H264;

public enum NalUnitType
{
    Unknown = 0,
    PFrame = 1,
    /// <summary>
    /// Both aliases share the value 1 with PFrame, so ToString on 1 may return any of the three
    /// names.
    /// </summary>
    CodedSliceNonIdr = PFrame,
    NonIdrFrame = PFrame,
    CodedSliceA = 2,
    CodedSliceB = 3,
    CodedSliceC = 4,
    IdrFrame = 5,
    [Description("Supplemental enhancement information")]
    Sei = 6,
    Sps = 7,
    Pps = 8,
    AccessDelimiter = 9,
    EndOfSequence = 10,
    EndOfStream = 11,
    FillerData = 12,
    SpsExtension = 13,
    PrefixNalUnit = 14,
    SubsetSps = 15,
    DepthParameterSet = 16,
    Ignore = 23,

    StapA = 24,
    FuA = 28,
    FuB = 29
}
