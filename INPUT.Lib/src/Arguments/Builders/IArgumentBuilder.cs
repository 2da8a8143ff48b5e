using System.Collections.Generic;
using INPUT.Lib.Arguments.Interfaces;
// ReSharper disable CheckNamespace

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// An object that can turn a list of options into a command line argument string
/// </summary>
public interface IArgumentBuilder
{
    /// <summary>
    /// Build the argument string for the options
    /// </summary>
    /// <param name="options">The options to build the argument from</param>
    /// <param name="modifiers">Modifiers to apply to the options before building</param>
    /// <returns>The argument string</returns>
    string GetArgument(IList<IOption> options, params IArgumentsModifier[]? modifiers);
}
