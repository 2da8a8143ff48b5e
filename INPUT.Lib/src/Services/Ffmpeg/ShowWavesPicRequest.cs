/*
 * Describes a waveform picture of an audio stream, optionally mixed down to mono, compressed in
 * dynamics, and drawn in a given color.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Models;

namespace INPUT.Lib.Services.Ffmpeg;

public record ShowWavesPicRequest(VideoFileInfo File, int StreamIndex) : AudioVisualizationRequestBase(File, StreamIndex)
{
    public bool AsMono { get; init; }

    public bool CompressDynamics { get; init; }

    public Color? Color { get; init; }

    public override IEnumerable<FilterSpecBase> Filters
    {
        get
        {
            yield return new AFormatFilter { SampleFormats = "s16", ChannelLayouts = AsMono ? "mono" : null };
            if (CompressDynamics)
            {
                yield return new CompandFilter();
            }

            // The pad length is at least 25 ms: a null or shorter Duration gives 25 ms, and longer
            // ones are kept.
            yield return new APadFilter { WholeDuration = TimeSpan.FromMilliseconds(Math.Max(Duration?.TotalMilliseconds ?? 0, 25)) };
            yield return new ShowWavesPicFilter { Size = Size, Color = Color };
        }
    }
}
