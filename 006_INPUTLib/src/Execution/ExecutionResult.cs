using System;
using System.Collections.Generic;

namespace INPUT.Lib.Execution;

/// <summary>
/// Success always carries an empty error list.
/// </summary>
public record ExecutionResult(bool IsSuccess, IReadOnlyList<ExecutionError> Errors)
{
    public static ExecutionResult Success { get; } = new(true, Array.Empty<ExecutionError>());
}
