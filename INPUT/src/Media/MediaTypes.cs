namespace INPUT.Media;

/// <summary>
/// Preset values offered for the workflow nodes' settings.
/// </summary>
public static class MediaTypes
{
    /// <summary>
    /// Placements for the pad node, as ffmpeg pad expressions; the first one centres the frame.
    /// </summary>
    public static IReadOnlyList<(string X, string Y)> Pad { get; } = [("(ow-iw)/2", "(oh-ih)/2")];
}
