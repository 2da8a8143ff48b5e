using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Norderio.Ffmpeg.Models;

namespace Norderio.Ffmpeg.Filters;

public record DrawTextFilter : FilterSpecBase
{
    readonly MediaTypes inputs = MediaTypes.Video;
    readonly string filter = "drawtext";

    const int DefaultFontSize = 16;
    public const double XPadding = 7;
    public const double YPadding = 9;

    public override MediaTypes Inputs => inputs;

    public override string Filter => filter;

    /// <summary>
    /// The size, in points of the text to be drawn
    /// </summary>
    public int FontSize { get; init; } = DefaultFontSize;

    /// <summary>
    /// The primary color of the text to be drawn
    /// </summary>
    public Color? FontColor { get; init; }

    /// <summary>
    /// The horizontal placement of the text within the final image
    /// </summary>
    public double? X { get; init; }

    /// <summary>
    /// The vertical placement of the text within the final image
    /// </summary>
    public double? Y { get; init; }

    /// <summary>
    /// The content of the text to be displayed
    /// </summary>
    public string? Text { get; init; }

    /// <summary>
    /// The frame number that is displayed in this text.
    /// Often in conjunction with CountFramesFromZero
    /// </summary>
    public int StartFrameNumber { get; init; } = 0;

    /// <summary>
    /// When set, frame numbering starts at zero instead of one
    /// </summary>
    public bool CountFramesFromZero { get; init; } = false;

    /// <summary>
    /// Path to the font to use for this text. Defaults to using
    /// Arial on Windows
    /// </summary>
    public string? FontFilePath { get; init; }

    /// <summary>
    /// Draws a box around the coordinates of a text label, limited to the
    /// width of the text and height of the font.
    /// </summary>
    public bool DrawBox { get; init; } = false;

    /// <summary>
    /// The color of the box, if specified
    /// </summary>
    public Color? BoxColor { get; init; }

    /// <summary>
    /// How many pixels of padding to add around the exact area of the text
    /// </summary>
    public int BoxBorder { get; init; }

    /// <summary>
    /// Additional pixels of space to add BETWEEN lines of text
    /// </summary>
    public int LineSpacing { get; init; }

    protected override IEnumerable<string> Arguments()
    {
        if (string.IsNullOrWhiteSpace(Text)) yield break;

        var fontFilePath = FontFilePath;
        if (string.IsNullOrWhiteSpace(fontFilePath) && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            fontFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf");
        }

        if (!string.IsNullOrWhiteSpace(fontFilePath))
        {
            // ffmpeg's filtergraph parser treats `:` as a separator and `\` as its
            // escape character, so backslashes become forward slashes and colons are escaped.
            fontFilePath = fontFilePath
                ?.Replace("\\", "/")
                .Replace(":", "\\:");
            yield return $"fontfile={fontFilePath}";
        }

        var text = EscapeText(Text!).Replace("%{n}", StartFrameNumber.ToString(CultureInfo.InvariantCulture));

        yield return $"text={text}";

        var num = !CountFramesFromZero ? 1 : 0;
        yield return $"start_number={num}";

        if (FontSize > 0 && FontSize != DefaultFontSize)
        {
            yield return $"fontsize={FontSize}";
        }

        if (FontColor != null)
        {
            yield return $"fontcolor={FontColor.Value.GetFfmpegColorString()}";
        }

        if (X != null)
        {
            yield return string.Create(CultureInfo.InvariantCulture, $"x={X + XPadding}");
        }

        if (Y != null)
        {
            yield return string.Create(CultureInfo.InvariantCulture, $"y={Y + YPadding}");
        }

        yield return $"line_spacing={LineSpacing}";

        if (!DrawBox)
        {
            yield break;
        }

        yield return $"draw_box=1";

        if (BoxColor != null)
        {
            yield return $"box_color={BoxColor.Value.GetFfmpegColorString()}";
        }

        yield return $"box_border_w={BoxBorder}";
    }

    static string EscapeText(string text)
    {
        return Regex.Replace(text, "[\\[\\]\\\\,:'%]", match =>
        {
            if (!match.Groups[1].Success)
            {
                return match.Value;
            }

            var value = match.Value;

            if (value.Length != 1)
            {
                return $@"[{match.Value}";
            }

            return value[0] switch
            {
                '[' or ']' => $@"[{match.Value}",
                '\\' => $@"{match.Value}",
                '\'' => $@"{match.Value}",
                ',' => $@"[{match.Value}",
                ':' => $@"{match.Value}",
                '%' => $@"{match.Value}",
                _ => $@"[{match.Value}"
            };
        }, RegexOptions.IgnoreCase);
    }
}
