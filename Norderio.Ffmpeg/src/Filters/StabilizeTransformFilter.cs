/*
 * Describes a vidstabtransform filter stage that takes video input, carrying a smoothing value and
 * an input file, each tagged with a filter option name.
 */
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Norderio.Ffmpeg.Filters;

public record StabilizeTransformFilter : FilterSpecBase
{
    [FilterProperty("smoothing")]
    public int Smoothing { get; init; }

    [FilterProperty("input")] 
    public FileInfo InputFile { get; init; }
    
    /// <summary>
    /// Uses 5 as the smoothing when the caller gives none.
    /// </summary>
    public StabilizeTransformFilter(FileInfo inputFile) : this(inputFile, 5) { }

    public StabilizeTransformFilter(FileInfo inputFile, int smoothing)
    {
        InputFile = inputFile;
        Smoothing = smoothing;
    }

    public override MediaTypes Inputs { get; } = MediaTypes.Video;

    public override string Filter { get; } = "vidstabtransform";
}
