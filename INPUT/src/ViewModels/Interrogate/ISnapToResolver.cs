/*
 * Looks up the frame that matches a request; the result is nullable.
 */
using INPUT.Lib.Models.Framing;

namespace INPUT.ViewModels.Interrogate;

public interface ISnapToResolver
{
    public ValueTask<Frame?> FindFrameAsync(FindFrameRequest request, CancellationToken token);
}
