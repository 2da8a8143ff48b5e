/*
 * Tries a list of processors in order and returns the first successful result.
 */
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Graphs;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors
{
    public class FallbackExecutionProcessor : ExecutionProcessor
    {
        private readonly List<ExecutionProcessor> _ExecutionProcessors;

        public FallbackExecutionProcessor(IEnumerable<ExecutionProcessor> executionProcessors, ILogger<ExecutionProcessor> logger, IServiceProvider serviceProvider)
            : base(serviceProvider, logger)
        {
            ArgumentNullException.ThrowIfNull(executionProcessors);
            _ExecutionProcessors = executionProcessors.ToList();
        }

        /// <summary>
        /// Each processor runs in turn with the same settings and progress. For example, with three
        /// processors where the second succeeds, the third never runs. If none succeeds, the last
        /// processor's result is returned.
        /// </summary>
        async public override Task<ExecutionResult> Execute(ExecutionSettings settings, IProgress<int>? progress = null)
        {
            ExecutionResult? result = null;
            foreach (var processor in _ExecutionProcessors)
            {
                result = await processor.Execute(settings, progress).ConfigureAwait(false);
                if (result.IsSuccess)
                {
                    break;
                }
            }
            // With an empty processor list, result stays null, and an unsuccessful result with no
            // errors is returned instead.
            return result ?? new ExecutionResult(Array.Empty<ExecutionError>()) { IsSuccess = false };
        }

        public override bool WouldOverwriteExistingFile()
        {
            // The check asks every wrapped processor, since any of them may end up running.
            return _ExecutionProcessors.Any(x => x.WouldOverwriteExistingFile());
        }
    }
}
