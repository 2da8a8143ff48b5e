/*
 * Whether a step runs only on success or always; OnlyOnSuccess is the zero default.
 */
namespace INPUT.Lib.Execution.Steps;

public enum ExecutionMode
{
    OnlyOnSuccess,
    Always,
}
