/*
 * Writes a frame average of the given image files to one output file, observing the cancellation
 * token.
 */
namespace INPUT.Lib.Execution.Steps;

public interface IFrameAverager
{
    Task FrameAverageAsync (IEnumerable<string> imageFiles, string outputFile, CancellationToken token);
}
