using Norderio.Ffmpeg.Filters;
using System.Linq;

namespace Norderio.Ffmpeg.Sources;

public record LibAVFilterInput(IReadOnlyList<FilterSpecBase> Streams) : IInputSource
{
    public LibAVFilterInput(params FilterSpecBase[] streams) : this((IReadOnlyList<FilterSpecBase>)streams) { }
    public LibAVFilterInput(IEnumerable<FilterSpecBase> streams) : this(streams.ToList()) { }

    public static implicit operator LibAVFilterInput(FilterSpecBase filter) => new(filter);

    public string Format => "lavfi";
    /// <summary>
    /// Joins each filter and its non-blank options with "=", labels the result out0, out1 and so
    /// on, and separates streams with ";".
    /// </summary>
    public string Url => string.Join(";", Streams
        .Select(f => string.Join("=", new[] { f.Filter, f.Options }
            .Where(x => !string.IsNullOrWhiteSpace(x))))
        .Select((f, i) => $"{f}[out{i}]"));

    /// <summary>
    /// Combines the output media types of all streams into one set of flags; empty Streams gives
    /// the default value.
    /// </summary>
    public MediaTypes StreamTypes => Streams.Aggregate(default(MediaTypes), (s, v) => s | v.Outputs);
}
