/*
 * Maps parsed frame types to short labels: "I" for reference, "P" for the non-reference variants,
 * "A" for audio, "B" for B-frames, and "UNK" for anything else.
 */
using INPUT.Lib.CalreroParser;
using static INPUT.Lib.CalreroParser.CalreroParsedFrame.FrameTypes;

namespace INPUT.Lib.Extensions;

public static class FrameTypeMixins
{
    public static string ToShortFrameType(
        this CalreroParsedFrame.FrameTypes frameType) =>
        frameType switch
        {
            Reference => "I",
            NonReference or NonReferenceE0
                or NonReferenceSpecialNal or NonReferenceNonPFrame => "P",
            Audio => "A",
            NonReferenceBFrame => "B",
            _ => "UNK"
        };
}
