namespace INPUT.ViewModels.Dialogs.Nodes;

/// <summary>
/// The placeholders a video title's text may hold; the names the title step replaces.
/// </summary>
internal static class Tokens
{
    public const string INPUTFILENAME = "InputFileName";
    public const string STREAMNAME = "StreamName";
    public const string FILEDATETIME = "FileDateTime";
}
