using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// An object that has a list of <see cref="IArgumentsModifier"/>
/// </summary>
public interface IHaveArgumentsModifiers
{
    /// <summary>
    /// Get the node's <see cref="IArgumentsModifier"/>
    /// </summary>
    /// <remarks>
    /// This should be a deterministic method. We can lazy load it if need be,
    /// but it should not return a list of the modifiers currently on the node
    /// (with all that may have changed since it was made an execution node)
    /// </remarks>
    IEnumerable<IArgumentsModifier> GetArgumentsModifiers();
}
