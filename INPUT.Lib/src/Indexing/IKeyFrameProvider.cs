/*
 * From one request type, finds either a key frame or a seek frame; both results may be null.
 */
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public interface IKeyFrameProvider
{
    Task<Frame?> GetKeyFrame (KeyFrameRequest request, CancellationToken token);
    Task<Frame?> GetSeekFrame (KeyFrameRequest request, CancellationToken token);
}
