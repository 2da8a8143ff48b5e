/*
 * Describes a failure with a title, a description and a read-only list of suggested solutions.
 */
namespace INPUT.Lib.Execution;

public interface IExecutionError
{
    string Title { get; }
    string Description { get; }
    IReadOnlyList<string> SuggestedSolutions { get; }
}
