/*
 * Maps points both ways between WPF and Norderio.
 */
using System.Windows;

namespace INPUT.Lib.Models.Drawing;

/// <summary>
/// Converts between WPF points and Norderio points by copying X and Y unchanged.
/// </summary>
internal static class PointMixins
{
    public static Norderio.Ffmpeg.Models.Point ConvertSystemPointToLibPoint(this Point point) => new(point.X, point.Y);

    /// <summary>
    /// The nullable overloads here and below return null for null input and otherwise delegate to
    /// the non-nullable conversions.
    /// </summary>
    public static Norderio.Ffmpeg.Models.Point? ConvertSystemPointToLibPoint(this Point? point) => point switch { null => null, _ => point.Value.ConvertSystemPointToLibPoint() };

    public static Point ConvertLibPointToSystemPoint(this Norderio.Ffmpeg.Models.Point point) => new Point
    {
        X = point.X,
        Y = point.Y
    };

    public static Point? ConvertLibPointToSystemPoint(this Norderio.Ffmpeg.Models.Point? point) => point switch { null => null, _ => point.Value.ConvertLibPointToSystemPoint() };
}
