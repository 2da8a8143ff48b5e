/*
 * A frame source that also reports its user file type and streams frames for a requested range.
 */
using INPUT.Lib.Indexing.Remote;

namespace INPUT.Lib.Indexing;

public enum UserFileType
{
    /// <summary>
    /// Unknown is -1, so the zero default of this enum matches no declared member.
    /// </summary>
    Unknown = -1,

    Ffmpeg = 1,

    AceFormat = 2
}

public interface ITransientFrameSource : IIndexFrameSource
{
    UserFileType UserFileType { get; }

    IAsyncEnumerable<IndexFrame> GetFrames (FrameRangeRequest request, CancellationToken token);
}
