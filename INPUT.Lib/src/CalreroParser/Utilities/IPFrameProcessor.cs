using System.Collections.Generic;
using System.IO;

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>
/// An interface for an object that can decode a frame
/// </summary>
public interface IPFrameProcessor
{
    /// <summary>
    /// Decode the segment
    /// </summary>
    /// <returns>The parsed segment</returns>
    CalreroParsedSegment Decode(IEnumerable<FrameInfo> frames, FileInfo outputFile);
    
    /// <summary>
    /// Metadata for an encoded frame
    /// </summary>
    public record struct FrameInfo(FileInfo File, long Offset, uint Length, bool IsKeyFrame);
}
