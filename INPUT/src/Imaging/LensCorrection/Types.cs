/*
 * Models a line as an ordered sequence of points, printed separated by spaces, plus a K1/K2
 * coefficient pair.
 */
using Norderio.Ffmpeg.Models;

namespace INPUT.Imaging.LensCorrection;

public record struct DistortionLine(IReadOnlyList<Point> Points)
{
    /// <summary>
    /// The array is held by reference, not copied.
    /// </summary>
    public DistortionLine(params Point[] points) : this((IReadOnlyList<Point>)points)
    {
    }

    public override string ToString()
    {
        return string.Join(" ", Points.Select(x => x.ToString()));
    }
}

public record struct Coefficients(double K1, double K2);
