namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// A marker for options that modify an input; it adds no members to IOption.
/// </summary>
public interface IFfmpegInputModifierArgument : IOption
{
}
