using System.Collections.Generic;
using INPUT.Lib.Execution;

namespace INPUT.Execution;

/// <summary>
/// Compact record used for summarising execution failures.
/// </summary>
/// <param name="Title">Friendly title.</param>
/// <param name="Description">Detailed description.</param>
/// <param name="SuggestedSolutions">Recommended remediation steps.</param>
public record ExecutionError(string Title, string Description, IReadOnlyList<string> SuggestedSolutions) : IExecutionError
{
    /// <summary>
    /// Creates a new <see cref="ExecutionError"/> instance
    /// </summary>
    /// <param name="title">summary of the error.</param>
    /// <param name="description">error's description</param>
    /// <param name="suggestedSolutions">suggested steps to solve this error</param>
    public ExecutionError(string title, string description, params string[] suggestedSolutions) : this(title, description, (IReadOnlyList<string>) suggestedSolutions)
    {

    }
}
