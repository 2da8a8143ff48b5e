/*
 * Runs an execution from settings with a processor, returning its result; progress reporting is
 * optional and defaults to null.
 */
using INPUT.Lib.Execution.Processors;

namespace INPUT.Lib.Execution;

public interface IExecutionService
{
    Task<ExecutionResult> Execute (ExecutionSettings settings,
        ExecutionProcessor processor,
        IProgress<int>? progress = null);
}
