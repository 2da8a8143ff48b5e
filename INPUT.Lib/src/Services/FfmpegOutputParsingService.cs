/*
 * Parses ffmpeg console lines into a ProgressData. Each "Duration:" line adds its length in
 * seconds to ProgressMaximum, so several inputs add up to one total. A status line with frame,
 * fps, q, size, time and bitrate fields sets CurrentProgress to its elapsed time. A line is tested
 * as a status line only when it does not match the duration pattern, and times that fail to parse
 * change nothing.
 */
using System.Text.RegularExpressions;

namespace INPUT.Lib.Services;

internal static partial class FfmpegOutputParsingService
{
    public static void UpdateProgressData(string line, ProgressData progressData)
    {
        if (DurationRegex().Match(line) is { Success: true } durationMatch)
        {
            if (TimeSpan.TryParse(durationMatch.Groups["Duration"].Value, out TimeSpan duration))
            {
                // A null maximum starts from zero, so two lines of "Duration: 00:01:00.00," give
                // 120.
                progressData.ProgressMaximum = progressData.ProgressMaximum.GetValueOrDefault() + duration.TotalSeconds;
            }
        }
        else if (ProgressRegex().Match(line) is { Success: true } progressMatch)
        {
            if (TimeSpan.TryParse(progressMatch.Groups["Time"].Value, out TimeSpan time))
            {
                progressData.CurrentProgress = time.TotalSeconds;
            }
        }
    }
    
    [GeneratedRegex(@"Duration:\ (?<Duration>\d+:\d+:\d+(\.\d+)?),")]
    private static partial Regex DurationRegex();
    
    [GeneratedRegex(@"frame\s*=.+fps\s*=.+q\s*=.+size\s*=.+time\s*=(?<Time>\d+:\d+:\d+(\.\d+)?).+bitrate\s*=.+")]
    private static partial Regex ProgressRegex();
}
