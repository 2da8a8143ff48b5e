/*
 * Describes a spectrum picture of an audio stream: samples are converted to signed 16-bit, padded,
 * and drawn at the requested size without a legend.
 */
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Models;

namespace INPUT.Lib.Services.Ffmpeg;

public record ShowSpectrumPicRequest(VideoFileInfo File, int StreamIndex) : AudioVisualizationRequestBase(File, StreamIndex)
{
    public override IEnumerable<Norderio.Ffmpeg.Filters.FilterSpecBase> Filters
    {
        get
        {
            yield return new Norderio.Ffmpeg.Filters.AFormatFilter { SampleFormats = "s16" };
            // Padding covers at least one second: a null Duration gives 1000 ms, and a 30 s
            // Duration gives 30 s.
            yield return new Norderio.Ffmpeg.Filters.APadFilter { WholeDuration = TimeSpan.FromMilliseconds(Math.Max(Duration?.TotalMilliseconds ?? 0, 1000)) };
            yield return new Norderio.Ffmpeg.Filters.ShowSpectrumPicFilter { Size = Size, ShowLegend = false };
        }
    }
}
