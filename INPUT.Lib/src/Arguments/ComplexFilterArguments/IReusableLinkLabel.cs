namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// Marks a link label that may be read by more than one filter (an input stream label).
/// </summary>
public interface IReusableLinkLabel
{
}
