/*
 * Adds an Execute overload taking output nodes, an overwrite-strategy callback and a token, which
 * forwards to the service passing null for the remaining argument.
 */
using INPUT.Lib.Execution;
using INPUT.ViewModels.Nodes;

namespace INPUT.Execution;

internal static class IExecutionGraphServiceExtensions
{
    public static Task<IList<ExecutionResult>> Execute(
        this IExecutionGraphService service,
        IEnumerable<IOutputNode> nodes,
        Func<Task<FileConflictStrategy?>> shouldOverwriteFiles,
        CancellationToken token)
    {
        return service.Execute(nodes, shouldOverwriteFiles, null, token);
    }
}
