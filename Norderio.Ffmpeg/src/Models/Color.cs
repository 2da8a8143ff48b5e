/*
 * Represents a colour as blue, green, red and alpha bytes plus three float fields, which the
 * four-byte constructor sets to -1, and formats it as an FFmpeg colour string.
 */
using System.Text;

namespace Norderio.Ffmpeg.Models;

public record struct Color(
    float ScB,
    float ScR,
    float ScA,
    byte B,
    byte G,
    byte R,
    byte A)
{
    public static Color White => new Color(0xFF, 0xFF, 0xFF, 0xFF);

    public static Color Black => new Color(0x00, 0x00, 0x00, 0xFF);

    public static Color Transparent => Black with { A = 0 };

    public Color(byte B, byte G, byte R, byte A)
        : this(-1, -1, -1, B, G, R, A)
    { }

    public readonly string GetFfmpegColorString()
    {
        // Opaque colours omit the alpha suffix; any other alpha is appended as "@0x" plus its
        // hexadecimal byte value.
        var alpha = A == 0xFF ? "" : $"@0x{A:x2}";
        // Channels are written red, green, blue even though the fields store blue first, so
        // R=0x12, G=0x34, B=0x56, A=0x80 yields "#123456@0x80".
        return FormattableString.Invariant($"#{R:x2}{G:x2}{B:x2}{alpha}");
    }

    public override readonly string ToString()
    {
        var builder = new StringBuilder();

        builder.Append("Color");
        builder.Append(" { ");

        if (PrintMembers(builder))
            builder.Append(" ");

        builder.Append('}');

        return builder.ToString();
    }
}
