using System.Collections.Generic;

namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// An argument whose modifiers only accept single streams (i.e. not multiple streams, not complex filters)
/// </summary>
public interface IHaveSingleOutputModifierArguments
    : IOption
{
    /// <summary>
    /// Get the output modifier arguments for this node
    /// </summary>
    IEnumerable<IOption> GetOutputModifierArguments();
}
