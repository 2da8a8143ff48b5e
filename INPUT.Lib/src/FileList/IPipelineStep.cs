/*
 * Chains asynchronous steps; Then returns a step, so calls can be chained fluently.
 */
namespace INPUT.Lib.FileList;

public interface IPipelineStep
{
    IPipelineStep Then (Func<IPipelineContext, Task> pipelineStep);
}
