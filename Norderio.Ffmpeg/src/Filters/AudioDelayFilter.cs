/*
 * Turns a list of delays into the arguments of ffmpeg's adelay audio filter.
 */
using System.Globalization;

namespace Norderio.Ffmpeg.Filters;

public record AudioDelayFilter(IReadOnlyList<TimeSpan> Delays) : FilterSpecBase {
    /// <summary>
    ///     <inheritdoc cref="AudioDelayFilter" path="//param[@name='Delays']" />
    /// </summary>
    public IReadOnlyList<TimeSpan> Delays { get; init; } = Delays;

    public AudioDelayFilter(params TimeSpan[] delays) : this((IReadOnlyList<TimeSpan>)delays) { }

    public override MediaTypes Inputs => MediaTypes.Audio;

    public override string Filter => "adelay";

    protected override IEnumerable<string> Arguments() {
        // An empty list yields no arguments at all.
        if (Delays.Count != 0) {
            // Each delay is cut to whole milliseconds and joined with '|'; for example, 1.5 s and
            // 250.9 ms give "1500|250".
            yield return string.Join('|',
                Delays.Select(x => ((int)x.TotalMilliseconds).ToString(CultureInfo.InvariantCulture)));

            // A single delay adds all=true so ffmpeg applies it to every channel.
            if (Delays.Count == 1) {
                yield return "all=true";
            }
        }
    }
}
