namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// A marker for options that belong to an output; it adds no members to IOption.
/// </summary>
public interface IFfmpegOutputArgument : IOption
{
}
