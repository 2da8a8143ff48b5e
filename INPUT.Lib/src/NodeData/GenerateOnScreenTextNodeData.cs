/*
 * Holds the settings for an on-screen text overlay and turns the user's text into an ffmpeg
 * drawtext expansion string. Tokens starting with % are replaced case-insensitively using a
 * per-instance map. The timestamp token is handled afterwards, because its expansion depends on
 * StartTime, TimeZone and MillisecondPrecision. DrawTextLabel recomputes the string on every read,
 * so changes to StartTime or MillisecondPrecision affect the next read.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.HighPerformance;
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public class GenerateOnScreenTextNodeData : BaseNodeData
{
    private static readonly string _TokenDelimiter = "%";
    public static string PictureTypeUserString { get; } = $"{_TokenDelimiter}PictureType";
    public static string FrameNumberUserString { get; } = $"{_TokenDelimiter}FrameNumber";
    public static string TimeStampUserString { get; } = $"{_TokenDelimiter}Timestamp";
    public static string CounterUserString { get; } = $"{_TokenDelimiter}Counter";
    public static string RunningTimeUserString { get; } = $"{_TokenDelimiter}RunningTime";

    public GenerateOnScreenTextNodeData(object source,
                                        string fontFilePath,
                                        string? text,
                                        int size,
                                        Color foreColor,
                                        Color backgroundColor,
                                        int positionX,
                                        int positionY,
                                        int width,
                                        int height,
                                        double opacity,
                                        NodeDataTypes outputTypes,
                                        TimeZoneInfo? timeZone = default) : base(source, outputTypes)
    {
        FontFilePath             = fontFilePath;
        // Normalizes CRLF and CR to \n, so the label always uses single newline characters
        // whatever the platform.
        Text                     = text?.ReplaceLineEndings("\n");
        Size                     = size;
        ForeColor                = foreColor;
        BackgroundColor          = backgroundColor;
        PositionX                = positionX;
        PositionY                = positionY;
        Width                    = width;
        Height                   = height;
        Opacity                  = opacity;
        MillisecondPrecision     = true;
        CountFramesFromZero      = true;
        UserStringFfmpegStringMap = SetupStringMap();
        // A null time zone means the local zone of the machine.
        TimeZone                 = timeZone ?? TimeZoneInfo.Local;
    }

    public string  FontFilePath   { get; }
    public string? Text           { get; private set; }
    public int     Size           { get; }
    public Color   ForeColor      { get; }
    public Color   BackgroundColor{ get; }
    public int     PositionX      { get; }
    public int     PositionY      { get; }
    public int     Width          { get; }
    public int     Height         { get; }
    public double  Opacity        { get; }
    public bool    MillisecondPrecision { get; set; }
    public bool CountFramesFromZero { get; set; }
    /// <summary>
    /// Recomputed on each read rather than cached.
    /// </summary>
    public string  DrawTextLabel  { get => ReplaceUserTokens(Text); }
    public DateTime? StartTime { get; set; }
    private Dictionary<string, string> UserStringFfmpegStringMap { get; }
    private TimeZoneInfo TimeZone { get; }

    /// <summary>
    /// Renders pts through gmtime, shifted by offset seconds, using a month-day-year strftime
    /// pattern. The backslashes escape the colons and percent signs so they survive filter-graph
    /// parsing.
    /// </summary>
    public static string Date(long offset) => $"%{{pts\\\\:gmtime\\\\:{offset}\\\\:'\\\\%b \\\\%d\\\\, \\\\%Y'}}";
    /// <summary>
    /// Same as Date but with an hours:minutes:seconds pattern. The colons inside the pattern carry
    /// an extra level of escaping.
    /// </summary>
    public static string Time(double offset) => $"%{{pts\\\\:gmtime\\\\:{offset}\\\\:'\\\\%H\\\\\\:\\\\%M\\\\\\:\\\\%S'}}";
    /// <summary>
    /// Formats pts in hms24hh mode, shifted by the given number of seconds.
    /// </summary>
    public static string Hms(double offset) => $"%{{pts\\\\:hms24hh\\\\:{offset}}}";

    /// <summary>
    /// The timestamp token is deliberately left out of this map because CreateFfmpegTimeStampString
    /// handles it. The FrameNumber expansion contains the literal text &amp;StartFrameNumber&amp;,
    /// which is emitted into the result unchanged.
    /// </summary>
    private static Dictionary<string, string> SetupStringMap()
    {
        return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { PictureTypeUserString, @"%{pict_type}" },
            { FrameNumberUserString, @"%{eif\\:n+&StartFrameNumber&\\:d}" },
            { CounterUserString, @"%{frame_num}" },
            { RunningTimeUserString, Hms(0) },
        };
    }

    private string ReplaceUserTokens(string? text)
    {
        // Null, empty or whitespace-only text all produce an empty label.
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }

        var ret = text;
        foreach (var (key, value) in UserStringFfmpegStringMap)
        {
            // Regex.Escape makes the key match literally, and IgnoreCase lets "%framenumber" match
            // too. For example, "Frame %framenumber" becomes "Frame
            // %{eif\\:n+&StartFrameNumber&\\:d}".
            ret = Regex.Replace(ret, Regex.Escape(key), value, RegexOptions.IgnoreCase);
        }

        ret = CreateFfmpegTimeStampString(ret);
        return ret;
    }

    private string CreateFfmpegTimeStampString(string ret)
    {
        // When the token is absent, the time zone work below is skipped.
        if (!ret.Contains(TimeStampUserString, StringComparison.OrdinalIgnoreCase))
        {
            return ret;
        }

        string                      timeStampString;

        if (StartTime is { } sw)
        {
            // Adding the zone offset to the instant shifts the Unix seconds so that gmtime shows
            // local wall-clock time. For example, a UTC StartTime of 12:00 with a +2h zone gives
            // the Unix time of 14:00Z, which renders as 14:00.
            var offset       = TimeZone.GetUtcOffset(sw);

            var dateTimeOffset  = new DateTimeOffset(sw);
            dateTimeOffset      = dateTimeOffset.Add(offset);
            var offsetInSeconds = dateTimeOffset.ToUnixTimeSeconds();
            // In millisecond mode the date comes from the shifted seconds, but the time passed to
            // Hms is the raw TimeOfDay of StartTime, with no zone shift. For example, 09:30:00
            // gives an offset of 34200.
            timeStampString = MillisecondPrecision ? $"{Date(offsetInSeconds)} {Hms(sw.TimeOfDay.TotalSeconds)}" : $"{Date(offsetInSeconds)} {Time(offsetInSeconds)}";
        }
        else
        {
            // Without a StartTime, both modes show time elapsed from pts zero.
            timeStampString = MillisecondPrecision ? Hms(0) : Time(0);
        }

        ret = Regex.Replace(ret, Regex.Escape(TimeStampUserString), timeStampString, RegexOptions.IgnoreCase);
        return ret;
    }
    
    /// <summary>
    /// MillisecondPrecision, CountFramesFromZero and StartTime are excluded from both equality and
    /// hashing, so two nodes differing only in those compare equal even though their DrawTextLabel
    /// can differ.
    /// </summary>
    protected bool Equals(GenerateOnScreenTextNodeData other)
    {
        // Opacity is compared here but not hashed, so overlays that count as equal still hash
        // alike.
        return base.Equals(other) &&
               string.Equals(FontFilePath, other.FontFilePath, StringComparison.Ordinal) &&
               string.Equals(Text, other.Text, StringComparison.Ordinal) &&
               Size == other.Size &&
               ForeColor.Equals(other.ForeColor) &&
               BackgroundColor.Equals(other.BackgroundColor) &&
               PositionX == other.PositionX &&
               PositionY == other.PositionY &&
               Width == other.Width &&
               Height == other.Height &&
               Opacity.Equals(other.Opacity);
    }

    public override bool Equals(INodeData? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((GenerateOnScreenTextNodeData)other);
    }

    public override int GetHashCode()
    {
        var hashCode = base.GetHashCode();
        hashCode = (hashCode * 397) ^ (FontFilePath != null ? FontFilePath.GetHashCode(StringComparison.Ordinal) : 0);
        hashCode = (hashCode * 397) ^ (Text != null ? Text.GetHashCode(StringComparison.Ordinal) : 0);
        hashCode = (hashCode * 397) ^ Size;
        hashCode = (hashCode * 397) ^ ForeColor.GetHashCode();
        hashCode = (hashCode * 397) ^ BackgroundColor.GetHashCode();
        hashCode = (hashCode * 397) ^ PositionX;
        hashCode = (hashCode * 397) ^ PositionY;
        hashCode = (hashCode * 397) ^ Width;
        hashCode = (hashCode * 397) ^ Height;
        return hashCode;
    }
}
