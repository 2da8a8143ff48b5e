using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.Cryptovision;

/// <summary>
/// Holds per-stream state while frames are copied out.
/// </summary>
public class CryptovisionSegmentData
{
    public CalreroParsedSegment? Segment { get; set; }

    /// <summary>
    /// Owned by the parser, which disposes it when parsing ends.
    /// </summary>
    public Stream? Output { get; set; }

    /// <summary>
    ///     Reference to the input stream. Should not be disposed as it is managed on the outside.
    /// </summary>
    public Stream? Input { get; set; }
}
