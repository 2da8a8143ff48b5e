using System.Collections.Generic;
using INPUT.Lib.Arguments.Interfaces;
// ReSharper disable CheckNamespace

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// An object that can modify the options for an argument
/// </summary>
/// <remarks>
/// This is typically done for a specific node by wrapping its
/// <see cref="IArgumentBuilder.GetArgument"/> method, but changes the option
/// array before passing it in.
/// </remarks>
public interface IArgumentsModifier
{
    /// <summary>
    /// Modify the list of options
    /// </summary>
    /// <param name="options">The options to modify</param>
    /// <remarks>
    /// The parameters can be assumed to be what will be passed to the base method,
    /// which means that the order of the options list should be respected.
    /// </remarks>
    public void ModifyArguments(List<IOption> options);
}
