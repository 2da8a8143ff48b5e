namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// An argument on the command line
/// </summary>
public interface IOption
{
    /// <summary>
    /// The switch to use for this argument
    /// </summary>
    string Switch { get; }

    /// <summary>
    /// The value to use for the argument
    /// </summary>
    string Value
    {
        // An empty value makes a non-value-only option invalid, and the builder then leaves it
        // out.
        get;
        set;
    }

    /// <summary>
    /// Is this a value-only argument?
    /// </summary>
    bool ValueOnly { get; }
}
