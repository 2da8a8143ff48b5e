namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// Marks frame-rate options on an input. SetInputFrameRateModifier parses their Value as a number
/// and then removes them.
/// </summary>
public interface IInputFrameRateArgument : IOption
{
}
