using OpenCvSharp;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Imaging.LensCorrection;

/// <summary>
/// Rigid moving-least-squares image warp: moves each source control point onto its destination
/// point and bends the rest of the image as rigidly as the control points allow.
/// </summary>
public class ImageWarpRigid : IDisposable
{
    /// <summary>
    /// Weight falloff of the control points: weights are 1 / distance^(2 * Alpha).
    /// </summary>
    public double Alpha { get; set; } = 1;

    /// <summary>
    /// Spacing in pixels of the grid the mapping is computed on; pixels between are interpolated.
    /// </summary>
    public int GridSize { get; set; } = 5;

    /// <summary>
    /// Warps <paramref name="image"/> so that <paramref name="sourcePoints"/> land on
    /// <paramref name="destinationPoints"/> in an output of the given size. Returns null when
    /// cancelled.
    /// </summary>
    public Mat? SetAllAndGenerate(Mat image, IEnumerable<Point2d> sourcePoints, IEnumerable<Point2d> destinationPoints,
        int width, int height, CancellationToken token)
    {
        var src = sourcePoints.ToArray();
        var dst = destinationPoints.ToArray();
        if (src.Length != dst.Length)
            throw new ArgumentException("Point counts do not match.", nameof(destinationPoints));

        // The mapping is computed backwards: for each output point, where to sample the source.
        int gw = width / GridSize + 2, gh = height / GridSize + 2;
        using var gridX = new Mat(gh, gw, MatType.CV_32FC1);
        using var gridY = new Mat(gh, gw, MatType.CV_32FC1);
        for (int gy = 0; gy < gh; gy++)
        {
            if (token.IsCancellationRequested)
                return null;

            for (int gx = 0; gx < gw; gx++)
            {
                var mapped = Map(new Point2d(gx * GridSize, gy * GridSize), dst, src);
                gridX.Set(gy, gx, (float)mapped.X);
                gridY.Set(gy, gx, (float)mapped.Y);
            }
        }

        using var mapX = new Mat();
        using var mapY = new Mat();
        Cv2.Resize(gridX, mapX, new Size(gw * GridSize, gh * GridSize), 0, 0, InterpolationFlags.Linear);
        Cv2.Resize(gridY, mapY, new Size(gw * GridSize, gh * GridSize), 0, 0, InterpolationFlags.Linear);

        var output = new Mat();
        Cv2.Remap(image, output, mapX[new Rect(0, 0, width, height)], mapY[new Rect(0, 0, width, height)],
            InterpolationFlags.Linear, BorderTypes.Constant, Scalar.All(0));
        return output;
    }

    /// <summary>
    /// The rigid MLS deformation of point v for control points p mapped onto q.
    /// </summary>
    private Point2d Map(Point2d v, Point2d[] p, Point2d[] q)
    {
        if (p.Length == 0)
            return v;

        var w = new double[p.Length];
        double sw = 0;
        Point2d pStar = default, qStar = default;
        for (int i = 0; i < p.Length; i++)
        {
            double d2 = (p[i].X - v.X) * (p[i].X - v.X) + (p[i].Y - v.Y) * (p[i].Y - v.Y);
            if (d2 < 1e-12)
                return q[i];

            w[i] = 1 / Math.Pow(d2, Alpha);
            sw += w[i];
            pStar += p[i] * w[i];
            qStar += q[i] * w[i];
        }

        pStar *= 1 / sw;
        qStar *= 1 / sw;

        double dx = v.X - pStar.X, dy = v.Y - pStar.Y;
        double fx = 0, fy = 0;
        for (int i = 0; i < p.Length; i++)
        {
            double px = p[i].X - pStar.X, py = p[i].Y - pStar.Y;
            double qx = q[i].X - qStar.X, qy = q[i].Y - qStar.Y;
            fx += w[i] * (qx * (px * dx + py * dy) + qy * (py * dx - px * dy));
            fy += w[i] * (qx * (px * dy - py * dx) + qy * (py * dy + px * dx));
        }

        double fLength = Math.Sqrt(fx * fx + fy * fy);
        if (fLength < 1e-12)
            return qStar;

        double dLength = Math.Sqrt(dx * dx + dy * dy);
        return new Point2d(dLength * fx / fLength + qStar.X, dLength * fy / fLength + qStar.Y);
    }

    public void Dispose()
    {
    }
}
