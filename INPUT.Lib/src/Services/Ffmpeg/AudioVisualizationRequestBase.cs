/*
 * Base request for visualizing one audio stream. Subclasses supply the filter chain, while the
 * shared part holds the target size, an optional time limit and a hash identifying the request's
 * content.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using System.Security.Cryptography;
using System.Text;

namespace INPUT.Lib.Services.Ffmpeg;

public abstract record AudioVisualizationRequestBase(VideoFileInfo File, int StreamIndex)
{
    public abstract IEnumerable<FilterSpecBase> Filters { get; }

    public Size Size { get; init; }

    public TimeSpan? Duration { get; init; }

    public string Hash
    {
        get
        {
            var path = File.OriginalFilePath is { } originalPath && System.IO.File.Exists(originalPath) ? originalPath : File.SourceFilePath;
            // Filter names are blanked before formatting, so requests that differ only in filter
            // names hash alike. A null Duration formats as an empty field.
            var text = $"{path}|{StreamIndex}|{Size.Width}x{Size.Height}|{Duration:c}|{string.Join('|', Filters.Select(x => x with { Name = string.Empty }))}";
            return SHA1.HashData(Encoding.UTF8.GetBytes(text)).AsSpan().ToHexString(false);
        }
    }
}
