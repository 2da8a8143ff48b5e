using OpenCvSharp;

namespace INPUT.ViewModels.VfrLightboard;

/// <summary>
/// Geometry, clustering, and grid-sorting helpers for detected LED centroids.
/// </summary>
public static class LedDetectionExtensions
{
    /// <summary>
    /// Groups a sequence of blob centroids into clusters. Each input point either
    /// joins the first existing cluster whose average lies within 3% of the image
    /// width, or starts a new one.
    /// </summary>
    public static IReadOnlyList<PointCluster> Cluster(this IEnumerable<Point2f> centers, double imageWidth)
    {
        ArgumentNullException.ThrowIfNull(centers, nameof(centers));

        var clusters = new List<PointCluster>();

        foreach (var point in centers)
        {
            if (clusters.Count == 0)
            {
                clusters.Add(new PointCluster { point });
                continue;
            }

            // The threshold follows the image size, so a width of 1000 joins points within 30
            // pixels of a cluster's average.
            var op = clusters.FirstOrDefault(c => point.DistanceTo(c.Average) < imageWidth * 0.03);
            if (op is not null)
            {
                op.Add(point);
            }
            else
            {
                clusters.Add(new PointCluster { point });
            }
        }

        return clusters;
    }

    /// <summary>
    /// Euclidean distance from <paramref name="bp"/> to the supplied integer coordinates.
    /// </summary>
    public static double DistanceTo(this Point2f bp, int x, int y)
    {
        return Math.Sqrt((bp.X - x) * (bp.X - x) + (bp.Y - y) * (bp.Y - y));
    }

    /// <summary>
    /// Sorts detected blob centroids into up to seven rows, alternating between
    /// rows of ten and nine points. Each row starts at the point nearest the origin
    /// and continues with the nearest point to the right whose slope from the
    /// previous point is less than one.
    /// </summary>
    public static IEnumerable<List<Point2f>> SortGrid(this IEnumerable<Point2f> centers)
    {
        ArgumentNullException.ThrowIfNull(centers, nameof(centers));
        // The check sits outside the iterator so that a null argument throws at once rather than
        // on first enumeration.
        return SortGridImpl(centers);
    }

    private static IEnumerable<List<Point2f>> SortGridImpl(this IEnumerable<Point2f> centers)
    {
        var l = centers.ToList();
        var offset = 0;

        while (l.Count != 0 && offset < 7)
        {
            var line = new List<Point2f>();
            // Even rows hold ten points and odd rows nine, for example rows 0 to 6 give 10, 9, 10,
            // 9, 10, 9, 10.
            var cluster = offset % 2 == 0 ? 10 : 9;

            for (var n = 0; n < cluster; ++n)
            {
                if (l.Count == 0)
                {
                    break;
                }

                Point2f? last;

                if (n == 0)
                {
                    var closest = LedDetectionExtensions.Closest(l, 0, 0);
                    // Re-selects the nearest point from the list itself, giving a nullable value
                    // for the shared path below.
                    last = l.OrderBy(p => p.DistanceTo(closest)).First();
                }
                else
                {
                    // Later points chain from the rightmost point already in the row.
                    last = line.OrderBy(p => p.X).Last();
                }

                var temp = last.GetValueOrDefault();

                // Candidates lie at or to the right of the previous point and rise or fall less
                // than one pixel per pixel, so the row cannot jump to the next row; the previous
                // point itself passes so the first pick can take it.
                var possible = l.Where(p => p.X >= temp.X)
                    .Where(p => (p.X == temp.X && p.Y == temp.Y) || (p.X != temp.X && (Math.Abs(p.Y - temp.Y) / Math.Abs(p.X - temp.X)) < 1))
                    .OrderBy(p => p.DistanceTo(temp));

                var found = possible.Select(x => (Point2f?)x).FirstOrDefault();
                if (found.HasValue)
                {
                    var pt = (Point2f)found;
                    line.Add(pt);
                    // Removing the chosen point keeps it from being counted in any later row and
                    // ends the outer loop once all points are used.
                    l.Remove(pt);
                }
            }

            yield return line;
            offset++;
        }
    }

    /// <summary>
    /// Returns the candidate point in <paramref name="points"/> closest to the supplied pixel coordinates.
    /// </summary>
    public static Point2f Closest(this IEnumerable<Point2f> points, int x, int y)
    {
        ArgumentNullException.ThrowIfNull(points, nameof(points));
        // Throws on an empty sequence.
        return points.OrderBy(bp => bp.DistanceTo(x, y)).First();
    }
}
