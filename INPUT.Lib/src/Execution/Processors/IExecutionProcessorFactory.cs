/*
 * Builds an execution processor from an output node's data and a sequence of execution graphs.
 */
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Graphs;

namespace INPUT.Lib.Execution.Processors;

internal interface IExecutionProcessorFactory
{
    ExecutionProcessor Create (IOutputNodeData node, IEnumerable<ExecutionGraph> graphs);
}
