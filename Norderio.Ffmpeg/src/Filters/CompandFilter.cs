namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Filter to compress or expand audio within a signal.
/// </summary>
public record CompandFilter : FilterSpecBase
{
    /// <inheritdoc />
    public override string Filter { get; } = "compand";

    /// <inheritdoc />
    public override MediaTypes Inputs { get; } = MediaTypes.Audio;
}
