/*
 * A disposable index of frames: LoadFramesAsync and UnloadFramesAsync change what is loaded, and
 * IsLoaded reports it. Lookups move by offset, neighbour, key frame, PTS or byte position, several
 * under a SeekMode. Most lookups return nullable ValueTask results, so callers must handle a null
 * Frame.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public interface IIndex : IDisposable
{
    Task UnloadFramesAsync (CancellationToken token);
    Task LoadFramesAsync (CancellationToken token);
    ValueTask<Frame?> GetNextFrame (Frame frame, SeekMode seekMode, CancellationToken token);
    ValueTask<Frame?> GetPreviousFrame (Frame frame, SeekMode seekMode, CancellationToken token);
    string? GetMetadataValue (string key);
    ValueTask<Frame?> GetPreviousKeyFrame (Frame frame, CancellationToken token);
    ValueTask<Frame?> GetFrame (Frame startingFrame, int indexOffset, SeekMode seekMode, CancellationToken token);
    /// <summary>
    /// Locates a frame from IFrameData, which carries only a seek id and a stream index.
    /// </summary>
    ValueTask<Frame?> GetFrame (IFrameData frame);
    /// <summary>
    /// streamIndex defaults to 0 here and in GetLastFrame, so calls that omit it address stream 0.
    /// </summary>
    ValueTask<Frame?> GetFirstFrame (int streamIndex = 0);
    ValueTask<Frame?> GetLastFrame (int streamIndex = 0);
    ValueTask<int> GetDistance (Frame keyFrame, Frame targetFrame);
    IEnumerable<IndexMetadata> GetMetadata ();
    int Count { get; }
    int GetFrameCount (int streamIndex);
    IEnumerable<Frame> GetAllStreamFrames (int index);
    ValueTask<Frame?> GetPreviousKeyFrameByBytePosition (int streamIndex, long position);
    bool IsLoaded { get; }
    Frame? GetNearestFrame (Frame frame);
    ValueTask<Frame?> GetNearestFrameByPts (Frame frame);
    IIndexFrameSource FrameSource { get; }
    ValueTask<Frame?> FindFrameByOriginalBytePosition (Frame originalFrame);
    Frame? GetNearestFrameByOriginalBytePosition (Frame frame);
}
