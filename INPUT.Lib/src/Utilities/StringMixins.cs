/*
 * Maps the first letter of a frame-type string, ignoring case, to a CalreroParsedFrame frame type.
 */
using INPUT.Lib.CalreroParser;

namespace INPUT.Lib.Utilities;

public static class StringMixins
{
    public static CalreroParsedFrame.FrameTypes ToFrameType(this string str)
    {
        // Null or empty text gives Unknown, and any unlisted first letter gives
        // NonReferenceNonPFrame, so "x" does not map to Unknown.
        return str?.ToUpperInvariant() switch
        {
            { Length: > 0 } upper => upper[0] switch
            {
                'I' => CalreroParsedFrame.FrameTypes.Reference,
                'P' => CalreroParsedFrame.FrameTypes.NonReference,
                'A' => CalreroParsedFrame.FrameTypes.Audio,
                'N' => CalreroParsedFrame.FrameTypes.Unknown,
                'B' => CalreroParsedFrame.FrameTypes.NonReferenceBFrame,
                'G' => CalreroParsedFrame.FrameTypes.Gps,
                _ => CalreroParsedFrame.FrameTypes.NonReferenceNonPFrame
            },
            _ => CalreroParsedFrame.FrameTypes.Unknown,
        };
    }
}
