using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// An object that can produce output modifier arguments
/// </summary>
internal interface IHaveOutputModifierArguments
{
    /// <summary>
    /// Get the output modifier arguments for this node
    /// </summary>
    IEnumerable<IOption> GetOutputModifierArguments();
}
