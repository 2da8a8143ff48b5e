/*
 * Execution lifecycle states; Unknown is the zero default, so an unset value reads as Unknown.
 */
namespace INPUT.Lib.Execution;

public enum ExecutionState
{
    Unknown,
    NotRun,
    Executing,
    Success,
    Failed,
}
