namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Only Offset is set here; the base class emits it as "start", so the value stays in seconds.
/// </summary>
public record AudioTrimFilter : FilterSpecBase {
    /// <summary>
    ///     The time at which to trim the audio, in seconds.
    /// </summary>
    [FilterProperty("start")]
    public double Offset { get; init; }

    public override MediaTypes Inputs => MediaTypes.Audio;

    public override string Filter => "atrim";
}
