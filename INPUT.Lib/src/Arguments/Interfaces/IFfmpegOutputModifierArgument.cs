namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// A marker for options that modify an output; it adds no members to IOption.
/// </summary>
public interface IFfmpegOutputModifierArgument : IOption
{
}
