/*
 * Picks the concrete ExecutionProcessor for an output node by its runtime type. The temp file
 * manager and typed loggers it needs are resolved from the service provider.
 */
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors
{
    public class ExecutionProcessorFactory : IExecutionProcessorFactory
    {
        private readonly IServiceProvider _ServiceProvider;

        public ExecutionProcessorFactory(IServiceProvider serviceProvider)
        {
            _ServiceProvider = serviceProvider;
        }

        public ExecutionProcessor Create(IOutputNodeData node, IEnumerable<ExecutionGraph> graphs)
        {
            ArgumentNullException.ThrowIfNull(node);

            // StandardOutputNodeData also needs an ITempFileManager, and FfmpegOutputNodeData does
            // not. Any other node type throws NotSupportedException, and GetRequiredService throws
            // if a needed service is not registered.
            ExecutionProcessor result = node switch
            {
                StandardOutputNodeData data => new StandardExecutionProcessor(graphs, data, _ServiceProvider.GetRequiredService<ITempFileManager>(), _ServiceProvider, _ServiceProvider.GetRequiredService<ILogger<StandardExecutionProcessor>>()),
                FfmpegOutputNodeData data => new FfmpegExecutionProcessor(graphs, data, _ServiceProvider, _ServiceProvider.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()),
                _ => throw new NotSupportedException($"Does not support an execution processor for {node.GetType()}")
            };

            return result;
        }
    }
}
