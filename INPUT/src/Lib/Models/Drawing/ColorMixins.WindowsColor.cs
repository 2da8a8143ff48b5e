using System.Windows.Media;

namespace INPUT.Lib.Models.Drawing;

public static partial class ColorMixins
{
    /// <summary>
    /// Built from the 8-bit channels; the scRGB floats are not used.
    /// </summary>
    public static Color ToWindowsColor(this Norderio.Ffmpeg.Models.Color c) => Color.FromArgb(c.A, c.R, c.G, c.B);
}
