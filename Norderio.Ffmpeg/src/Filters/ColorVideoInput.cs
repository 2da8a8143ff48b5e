using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Filter to produce video of a fixed color.
/// </summary>
public record ColorVideoInput(int Width, int Height) : FilterSpecBase
{
    /// <summary>
    /// Create a new <see cref="ColorVideoInput"/> from <see cref="CodecParameters"/>.
    /// </summary>
    public ColorVideoInput(CodecParameters parameters)
        : this(parameters.Width, parameters.Height)
    {
    }

    /// <summary>
    /// Create a new <see cref="ColorVideoInput"/> with default <see cref="Width"/> and <see cref="Height"/>.
    /// </summary>
    public ColorVideoInput()
        : this(320, 240)
    {
    }

    /// <summary>
    /// Color of video.
    /// </summary>
    public Color Color { get; init; } = new(0, 0, 0, 255);

    /// <summary>
    /// Rate of output video.
    /// </summary>
    public Rational Rate { get; init; } = new() { Num = 25, Den = 1 };

    /// <summary>
    /// Sample Aspect Ratio.
    /// </summary>
    public string? Sar { get; init; }

    /// <summary>
    /// Duration of generated video.
    /// </summary>
    public TimeSpan? Duration { get; init; }

    /// <inheritdoc />
    public override string Filter => "color";

    /// <inheritdoc />
    public override MediaTypes Inputs => MediaTypes.Video;

    /// <inheritdoc />
    protected override IEnumerable<string> Arguments()
    {
        yield return $"color={Color.GetFfmpegColorString()}";
        // Size is written as width x height, so the defaults give "s=320x240".
        yield return $"s={Width}x{Height}";
        yield return $"r={Rate.Num}/{Rate.Den}";

        // A null, empty or whitespace SAR emits no option at all.
        if (!string.IsNullOrWhiteSpace(Sar))
        {
            // A SAR given as "16:11" is emitted as "16/11"; a bare colon here would be read as the
            // separator between filter options and split the value.
            yield return $"sar={Sar.Replace(':', '/')}";
        }

        // Without a duration, no "d" option is emitted.
        if (Duration is { } duration)
        {
            // Invariant culture keeps the decimal point a period, so 1.5 seconds is always written
            // "d=1.5" and never "d=1,5".
            yield return FormattableString.Invariant($"d={duration.TotalSeconds}");
        }
    }
}
