namespace INPUT.Lib.Models;

/// <summary>
/// How the container marks a stream; Default is the stream a player picks first of its kind.
/// </summary>
public enum Disposition
{
    None,
    Default,
}
