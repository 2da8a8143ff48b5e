using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Turns a WebVTT subtitle file into an ASS file whose cues sit in the corners of the picture. Cues
/// that are on screen at the same time are spread over the corners, so they do not cover each other.
/// </summary>
internal static partial class VttDistributedAssConverter
{
    /// <summary>
    /// ASS keypad alignments: bottom left, bottom right, top left, top right.
    /// </summary>
    private static readonly int[] Corners = [1, 3, 7, 9];

    public static bool IsVttFile(string path) =>
        string.Equals(Path.GetExtension(path), ".vtt", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Writes the ASS file to the temp folder and returns its path; null when the file holds no cues.
    /// </summary>
    public static string? ConvertToCornerAss(string path)
    {
        List<(TimeSpan Start, TimeSpan End, string Text)> cues = ReadCues(File.ReadAllLines(path));
        if (cues.Count == 0)
        {
            return null;
        }

        StringBuilder ass = new();
        ass.AppendLine("[Script Info]").AppendLine("ScriptType: v4.00+").AppendLine();
        ass.AppendLine("[V4+ Styles]");
        ass.AppendLine("Format: Name, Fontname, Fontsize, PrimaryColour, OutlineColour, BorderStyle, Outline, Alignment, MarginL, MarginR, MarginV");
        foreach (int corner in Corners)
        {
            ass.AppendLine(CultureInfo.InvariantCulture, $"Style: Corner{corner},Arial,16,&H00FFFFFF,&H00000000,1,1,{corner},10,10,10");
        }

        ass.AppendLine().AppendLine("[Events]");
        ass.AppendLine("Format: Layer, Start, End, Style, Name, MarginL, MarginR, MarginV, Effect, Text");

        // Each corner is taken by one cue until that cue ends; a cue that finds every corner taken
        // goes to the first one.
        TimeSpan[] busyUntil = new TimeSpan[Corners.Length];
        foreach ((TimeSpan start, TimeSpan end, string text) in cues.OrderBy(x => x.Start))
        {
            int slot = Math.Max(0, Array.FindIndex(busyUntil, x => x <= start));
            busyUntil[slot] = end;
            ass.AppendLine(CultureInfo.InvariantCulture, $"Dialogue: 0,{Format(start)},{Format(end)},Corner{Corners[slot]},,0,0,0,,{text}");
        }

        string output = Path.Combine(Path.GetTempPath(), $"{Path.GetFileNameWithoutExtension(path)}.{Guid.NewGuid():N}.ass");
        File.WriteAllText(output, ass.ToString());
        return output;
    }

    private static List<(TimeSpan Start, TimeSpan End, string Text)> ReadCues(string[] lines)
    {
        List<(TimeSpan, TimeSpan, string)> cues = [];
        for (int i = 0; i < lines.Length; i++)
        {
            Match timing = TimingLine().Match(lines[i]);
            if (!timing.Success)
            {
                continue;
            }

            // The cue text runs to the next blank line; its lines are joined with ASS line breaks
            // and VTT markup tags are dropped.
            List<string> text = [];
            while (i + 1 < lines.Length && !string.IsNullOrWhiteSpace(lines[i + 1]))
            {
                text.Add(Tag().Replace(lines[++i].Trim(), string.Empty));
            }

            cues.Add((ParseTime(timing.Groups[1].Value), ParseTime(timing.Groups[2].Value), string.Join("\\N", text)));
        }

        return cues;
    }

    /// <summary>
    /// VTT times are hh:mm:ss.ttt, with the hours optional.
    /// </summary>
    private static TimeSpan ParseTime(string value)
    {
        string[] parts = value.Split(':');
        double seconds = double.Parse(parts[^1], CultureInfo.InvariantCulture);
        int minutes = int.Parse(parts[^2], CultureInfo.InvariantCulture);
        int hours = parts.Length > 2 ? int.Parse(parts[0], CultureInfo.InvariantCulture) : 0;
        return new TimeSpan(hours, minutes, 0) + TimeSpan.FromSeconds(seconds);
    }

    /// <summary>
    /// ASS times are h:mm:ss.cc.
    /// </summary>
    private static string Format(TimeSpan time) =>
        string.Create(CultureInfo.InvariantCulture, $"{(int)time.TotalHours}:{time.Minutes:00}:{time.Seconds:00}.{time.Milliseconds / 10:00}");

    [GeneratedRegex(@"^\s*((?:\d+:)?\d{2}:\d{2}\.\d{3})\s+-->\s+((?:\d+:)?\d{2}:\d{2}\.\d{3})")]
    private static partial Regex TimingLine();

    [GeneratedRegex("<[^>]*>")]
    private static partial Regex Tag();
}
