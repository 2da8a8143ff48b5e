/*
 * Builds an ffmpeg "subtitles" filter whose subtitle file is a generated SSA/ASS script. Calling
 * Arguments writes Script into the given file before returning the base arguments, so the file is
 * in place when ffmpeg reads the path. The script holds one style made from the font, size, colour
 * and position settings, plus one Dialogue event per entry. The extension class turns times,
 * alignments and colours into SSA notation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norderio.Ffmpeg.Models;
using System.Text.RegularExpressions;
using CommunityToolkit.Diagnostics;

namespace Norderio.Ffmpeg.Filters;

public record SubtitlesFilter : FilterSpecBase
{
    public SubtitlesFilter(FileInfo file)
    {
        File = file;
    }

    public override string Filter => "subtitles";
    public override MediaTypes Inputs => MediaTypes.Video;
    
    [FilterProperty("filename")]
    public FileInfo File { get; init; }
    public IReadOnlyList<SubtitleEntry> Entries { get; init; } = new List<SubtitleEntry>();
    public SubtitleAlignment Position { get; init; } = SubtitleAlignment.TopLeft;
    public Color Color { get; init; } = new Color(255, 255, 255, 255);
    public string FontName { get; init; } = "serif";
    public int FontSize { get; init; }
    public Size Size { get; init; }

    protected override IEnumerable<string> Arguments()
    {
        // Runs on each call to Arguments and overwrites any existing content in the file.
        System.IO.File.WriteAllText(File.FullName, Script);

        return base.Arguments();
    }

    /// <summary>
    /// Each entry gets a \fad tag in milliseconds, and its newline characters become \N, the SSA
    /// line break.
    /// </summary>
    public string Script =>
        $"""
         [Script Info]
         Title:
         ScriptType: v4.00+
         WrapStyle: O
         PlayResX: {Size.Width}
         PlayResY: {Size.Height}
         ScaledBorderAndShadow: yes
         
         [v4+ Styles]
         Format: Name, FontName, FontSize, PrimaryColour, OutlineColour, BackColour, BorderStyle, Outline, Shadow, Bold, Italic, Alignment, ScaleX, ScaleY, Spacing, MarginL, MarginR, MarginV
         Style: Norderio,{FontName},{FontSize},{Color.ToSsaColor()},&H000000FF,&H80000000,1,1,0,0,0,{Position.ToSsaAlignment()} ,100,100,0,0,0,0
         
         [Events]
         Format: Layer, Start, End, Style, Name, MarginL, MarginR, MarginV, Effect, Text
         Comment: 0,0:00:00.00,0:00:00.00,,NTP,0000,0000,0000,!Effect,
         {string.Join(Environment.NewLine,
             Entries.Select(e =>
                 $"Dialogue: 0,{e.Start.ToSsaTime()},{e.End.ToSsaTime()},Norderio,Default,0000,0000,0,,{{\\fad({e.FadeIn.TotalMilliseconds},{e.FadeOut.TotalMilliseconds})}}{Regex.Replace(e.Text, "\n", @"\N")}"))}
         """;
}

internal static class SubtitleExtensions
{
    /// <summary>
    /// Gives unpadded hours and truncated hundredths, e.g. 1 min 5.257 s becomes "0:01:05.25".
    /// </summary>
    public static string ToSsaTime(this TimeSpan timeSpan) =>
        timeSpan.ToString(@"h\:mm\:ss\.ff", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Follows the numeric-keypad layout: Left wins over Center and neither gives right; Top adds
    /// 6, Middle adds 3, neither gives the bottom row. TopLeft is 1 + 6 = 7.
    /// </summary>
    public static int ToSsaAlignment(this SubtitleAlignment alignment)
    {
        var horizontal = 0;
        
        if (alignment.HasFlag(SubtitleAlignment.Left))
            horizontal = 1;
        
        else if(alignment.HasFlag(SubtitleAlignment.Center))
            horizontal = 2;
        
        else
            horizontal = 3;
        
        if (alignment.HasFlag(SubtitleAlignment.Top))
            horizontal += 6;
        else if (alignment.HasFlag(SubtitleAlignment.Middle))
            horizontal += 3;

        return horizontal;
    }

    public static string ToSsaColor(this Color color)
    {
        const string prefix = @"&H";

        return prefix + string.Join(string.Empty,
            from b in BytesFromColorCore(color) select b.ToString(@"x2", System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Yields bytes in SSA &amp;HAABBGGRR order, with alpha inverted because SSA uses 00 for
    /// opaque. The default opaque white becomes "&amp;H00ffffff".
    /// </summary>
    private static IEnumerable<byte> BytesFromColorCore(Color color)
    {
        yield return (byte) (255 - color.A);
        yield return color.B;
        yield return color.G;
        yield return color.R;
    }
}
