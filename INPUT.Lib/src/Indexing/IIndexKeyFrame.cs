/*
 * Finds a key frame for a current frame and index under a seek mode; disposable.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public interface IIndexKeyFrame : IDisposable
{
    ValueTask<Frame?> GetKeyFrame (Frame currentFrame, int frameIndex, SeekMode mode, CancellationToken token);
}
