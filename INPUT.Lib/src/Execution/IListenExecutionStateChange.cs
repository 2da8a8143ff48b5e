/*
 * Internal hook that receives the execution context when executing starts and when it stops.
 */
namespace INPUT.Lib.Execution;

internal interface IListenExecutionStateChange
{
    void StartExecuting (ExecutionContext context);
    void StopExecuting (ExecutionContext context);
}
