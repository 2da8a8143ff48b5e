/*
 * Builds the arguments for ffmpeg's anullsrc source, which produces silent audio with a chosen
 * channel layout, sample rate, optional duration and optional samples per frame. The layout is
 * written as a named layout when its mask is in the table, otherwise as a hex mask or a bare
 * channel count.
 */
namespace Norderio.Ffmpeg.Filters;

using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Util;

public record NullAudioInput(ChannelLayout ChannelLayout, int SampleRate, int FrameSize) : FilterSpecBase
{
    /// <summary>
    /// Maps channel masks to the layout names written after channel_layout=; a mask found here is
    /// emitted by name instead of as a number.
    /// </summary>
    private static readonly Dictionary<ChannelMask, (string Name, int Channels)> _ChannelLayouts = new()
    {
        [ChannelMask.Mono] = ("mono", 1),
        [ChannelMask.Stereo] = ("stereo", 2),
        [ChannelMask.Surround_2Point1] = ("2.1", 3),
        [ChannelMask.Surround] = ("3.0", 3),
        [ChannelMask.Surround_2_1] = ("3.0(back)", 3),
        [ChannelMask.Surround_4Point0] = ("4.0", 4),
        [ChannelMask.Surround_Quad] = ("quad", 4),
        [ChannelMask.Surround_2_2] = ("quad(side)", 4),
        [ChannelMask.Surround_3Point1] = ("3.1", 4),
        [ChannelMask.Surround_5Point0_Back] = ("5.0", 5),
        [ChannelMask.Surround_5Point0] = ("5.0(side)", 5),
        [ChannelMask.Surround_4Point1] = ("4.1", 5),
        [ChannelMask.Surround_5Point1_Back] = ("5.1", 6),
        [ChannelMask.Surround_5Point1] = ("5.1(side)", 6),
        [ChannelMask.Surround_6Point0] = ("6.0", 6),
        [ChannelMask.Surround_6Point0_Front] = ("6.0(front)", 6),
        [ChannelMask.Surround_Hexagonal] = ("hexagonal", 6),
        [ChannelMask.Surround_6Point1] = ("6.1", 7),
        [ChannelMask.Surround_6Point1_Back] = ("6.1(back)", 7),
        [ChannelMask.Surround_6Point1_Front] = ("6.1(front)", 7),
        [ChannelMask.Surround_7Point0] = ("7.0", 7),
        [ChannelMask.Surround_7Point0_Front] = ("7.0(front)", 7),
        [ChannelMask.Surround_7Point1] = ("7.1", 8),
        [ChannelMask.Surround_7Point1_Wide_Back] = ("7.1(wide-side-back)", 8),
        [ChannelMask.Surround_7Point1_Wide] = ("7.1(wide)", 8),
        [ChannelMask.Surround_Octagonal] = ("octagonal", 8),
        [ChannelMask.Surround_Hexadecagonal] = ("hexadecagonal", 16),
        [ChannelMask.Surround_StereoDownmix] = ("stereo(downmix)", 2),
        [ChannelMask.Surround_22Point2] = ("22.2", 24),
    };
#pragma warning disable IDE0060
    /// <summary>
    /// Defaults to stereo at 44100 Hz, and a FrameSize of 0 leaves nb_samples out.
    /// </summary>
    public NullAudioInput() : this(ChannelLayout.Stereo, 44100, 0) { }
#pragma warning restore IDE0060
    /// <summary>
    /// Takes the layout and sample rate from the codec parameters, with FrameSize 0 so nb_samples
    /// is not emitted.
    /// </summary>
    public NullAudioInput(CodecParameters parameters)
        : this(parameters.Layout, parameters.SampleRate, 0) { }
    public override MediaTypes Inputs => MediaTypes.Audio;
    public override string Filter => "anullsrc";
    public TimeSpan? Duration { get; init; }
    protected override IEnumerable<string> Arguments()
    {
        // For unnamed masks, native-order layouts emit the mask in hex (0x3F gives
        // channel_layout=0x3F); other orders emit only the count (3 channels gives
        // channel_layout=3C).
        if (_ChannelLayouts.TryGetValue(ChannelLayout.Mask, out var layout))
            yield return $"channel_layout={layout.Name}";
        else
            yield return ChannelLayout.Order == ChannelOrder.Native
                ? $"channel_layout=0x{(ulong)ChannelLayout.Mask:X}"
                : $"channel_layout={ChannelLayout.Channels}C";
        yield return $"sample_rate={SampleRate}";
        // A raw string cannot end next to its closing quotes, so the literal has a trailing space
        // that Trim removes; 90 seconds gives d="90".
        if (Duration is TimeSpan duration)
            yield return $"""d="{duration.TotalSeconds}" """.Trim();
        // Zero or negative sizes omit nb_samples.
        if (FrameSize > 0)
            yield return $"nb_samples={FrameSize}";
    }
}
