using System;
using System.Collections.Generic;

namespace INPUT.Lib.Execution;

/// <summary>
/// Success always carries an empty error list.
/// </summary>
public record ExecutionResult(bool IsSuccess, IReadOnlyList<ExecutionError> Errors)
{
    /// <summary>
    /// A failed result with the given errors.
    /// </summary>
    public ExecutionResult(IReadOnlyList<ExecutionError> errors) : this(false, errors)
    {
    }

    public static ExecutionResult Success { get; } = new(true, Array.Empty<ExecutionError>());
}
