namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// How an argument links inputs that were not previously grouped with it
/// </summary>
public enum LabelLinkingStrategy
{
    /// <summary>
    /// Do not link the inputs
    /// </summary>
    None = 0,

    /// <summary>
    /// Split the input so it can be used by multiple arguments
    /// </summary>
    Split = 1
}
