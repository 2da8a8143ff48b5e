using System.Windows.Media;
using OpenCvSharp;

namespace INPUT.Lib.Models.Drawing;

public static partial class ColorMixins
{
    /// <summary>
    /// The Norderio colour keeps both the scRGB floats and the 8-bit channels, in B, G, R, A order.
    /// </summary>
    public static Norderio.Ffmpeg.Models.Color ToInputColor(this Color c) => new(c.ScB, c.ScR, c.ScA, c.B, c.G, c.R, c.A);

    public static Norderio.Ffmpeg.Models.Color? ToInputColor(this Color? c) => c switch { null => null, _ => c.Value.ToInputColor() };

    public static Color? ToWindowsColor(this Norderio.Ffmpeg.Models.Color? c) => c switch { null => null, _ => c.Value.ToWindowsColor() };

    /// <summary>
    /// Alpha is dropped; Scalar.FromRgb takes the channels as R, G, B.
    /// </summary>
    public static Scalar ToOpenCvScalar(this Color c) => Scalar.FromRgb(c.R, c.G, c.B);
}
