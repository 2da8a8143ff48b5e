/*
 * Describes a sine-wave audio source with frequency, beep factor, sample rate, duration and
 * samples-per-frame settings, each tagged with its option name.
 */
#nullable enable
namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Represents a sine wave input for testing purposes of FFmpeg.
/// </summary>
public record SineAudioInput : FilterSpecBase
{
    /// <summary>
    /// Every setting is nullable and has no initializer, so each stays null until set through its
    /// init accessor, unlike the preset defaults in SilenceDetectFilter.
    /// </summary>
    private readonly int? _frequency;
    private readonly int? _beepFactor;
    private readonly int? _sampleRate;
    private readonly int? _duration;
    private readonly string? _samplesPerFrame;

    /// <inheritdoc />
    public override string Filter => "sine";

    /// <inheritdoc />
    public override MediaTypes Inputs => MediaTypes.Audio;
    
    [FilterProperty("frequency")]
    public int? Frequency
    {
        get => _frequency;
        init => _frequency = value;
    }
    
    [FilterProperty("beep_factor")]
    public int? BeepFactor
    {
        get => _beepFactor;
        init => _beepFactor = value;
    }
    
    [FilterProperty("sample_rate")]
    public int? SampleRate
    {
        get => _sampleRate;
        init => _sampleRate = value;
    }

    [FilterProperty("duration")]
    public int? Duration
    {
        get => _duration;
        init => _duration = value;
    }

    /// <summary>
    /// Typed as a string rather than a number, so it can hold any text the option accepts.
    /// </summary>
    [FilterProperty("samples_per_frame")]
    public string? SamplesPerFrame
    {
        get => _samplesPerFrame;
        init => _samplesPerFrame = value;
    }
}
