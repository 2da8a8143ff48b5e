/*
 * Runs a processor with the given settings by handing both to the processor's own Execute; the
 * overload without a progress reporter passes null.
 */
using INPUT.Lib.Execution.Processors;
using System.Threading.Tasks;

namespace INPUT.Lib.Execution;

public class ExecutionService : IExecutionService
{
    public Task<ExecutionResult> Execute(ExecutionSettings settings, ExecutionProcessor processor)
    {
        return Execute(settings, processor, progress: null);
    }

    public Task<ExecutionResult> Execute(ExecutionSettings settings, ExecutionProcessor processor, System.IProgress<int>? progress)
    {
        return processor.Execute(settings, progress);
    }
}
