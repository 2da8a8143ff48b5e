using INPUT.Execution;
using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Lib.Utilities;

using Microsoft.Extensions.Logging;

using OpenCvSharp;
using System.IO;

namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// Wrap up lens correction utilities.
/// </summary>
public partial class CameraMatchOverlayViewModel
{

    /// <summary>
    /// Runs in parallel for every produced file, so it only touches shared state through the
    /// interlocked counter.
    /// </summary>
    private void ProcessFile(FileInfo file)
    {
        var mat = Cv2.ImRead(file.FullName);

        var points_ok = _OutputNode._DataManager.CurrentDCSDataVM?.Points ?? [];

        var points = points_ok
            .Select(p => p.Position.ToPoint2d())
            .ToArray();

        // Define the size as a width & height.
        var picture_size = _OutputNode._DataManager.CurrentDCSDataVM?.Dimensions.ToSize();

        // Correction needs both measured points and the picture size; without either the image is
        // written back unchanged.
        if (points.Length > 0 && picture_size is not null)
        {
            mat = _ImageService.LensCorrection(
                mat,
                points,
                picture_size.Value,
                K1,
                K2
            );
        }

        // The corrected image goes to a unique path next to the source, so the original file is
        // kept rather than overwritten.
        var final_file_path = PathHelper.EnsureUnique(file.FullName);

        Cv2.ImWrite(final_file_path, mat);
        // Incremented atomically because several files finish at the same time.
        Interlocked.Increment(ref processedFiles);
    }
    /// <summary>
    /// Align the lens-corrected overlay points onto the base image and return the largest
    /// distance from a measured point to its nearest cluster of overlay pixels.
    /// </summary>
    /// <param name="pointPairs">The collection of corresponding points.</param>
    /// <param name="overlayPoints">The points from the overlay picture.</param>
    /// <param name="overlaySize">The overlay size.</param>
    /// <param name="baseImage">The base image from which points were taken.</param>
    /// <param name="k1">The first lens distortion coefficient.</param>
    /// <param name="k2">The second lens distortion coefficient.</param>
    public double? MinimizeError(List<PointPair> pointPairs, Point2d[] overlayPoints, Size? overlaySize, Mat baseImage, double k1, double k2)
    {
        // Use ImageService.LensCorrectionPoints to get the points.
        var correctedPoints = _ImageService.LensCorrectionPoints(
            overlayPoints,
            overlaySize.Value,
            baseImage.Size(),
            k1,
            k2
        );

        // A point lost during correction would break the one-to-one match with the overlay points,
        // so no score is given.
        if (correctedPoints ?.Count != overlayPoints.Length)
        {
            return null;
        }

        // Run alignment.
        GetPointLists(pointPairs, out var baseArray, out var overlayArray);
        using Mat overlayMat = Mat.Zeros(baseImage.Size(), MatType.CV_8UC3);
        // The corrected points are drawn white on a black canvas so that, after alignment, every
        // non-black pixel marks an overlay point.
        overlayMat.DrawPoints(correctedPoints, Scalar.White);

        using var alignment = _ImageService.AlignImages(
            baseImage,
            overlayMat,        
            baseArray,
            overlayArray,
            token,
            ImageAlignmentOptions.None
        );

        if (!alignment.Success)
        {
            return null;
        }

        // Compute error.
        using var resultMat = alignment.Result;
        // Pixels are keyed by column then row, so a key reads as an x, y position.
        var pixelMapping = new Dictionary<ValueTuple<int, int>, Vec3b>();
        var mapper = new MatIndexer(resultMat);

        var rows = resultMat.Rows;
        var cols = resultMat.Cols;
        for (var row = 0; row < rows; row++)
        {
            for (var col = 0; col < cols; col++)
            {
                var pixel = mapper.Get<Vec3b>(row, col);
                
                if (!pixel.IsZero())
                {
                    pixelMapping.Add((col, row), pixel);
                }
            }
        }

        if (!pixelMapping.Any())
        {
            // No visible overlay pixel after alignment scores as infinitely far, the worst
            // possible error.
            return double.PositiveInfinity;
        }
        var clusters = new List<Cluster>();
        // Build up clusters of points.
        while (pixelMapping.Any()) {
            // Each pass flood-fills one connected group of pixels, removing them from the map so
            // no pixel joins two clusters.
            var cluster = new Cluster();
            var initial = pixelMapping.First();
            var queue = new Stack<ValueTuple<int, int, Vec3b>>();
            queue.Push((initial.Key.Item1, initial.Key.Item2, initial.Value));
            pixelMapping.Remove(initial.Key);
            while (queue.Any()) {
                var current = queue.Pop();
                cluster.Add(current);

                foreach (var target in current.GetAdjacent()) {
                    if (pixelMapping.TryGetValue(target, out var targetValue)) {
                        // Removing a pixel as it is queued stops it from being pushed twice.
                        pixelMapping.Remove(target);
                        queue.Push((target.Item1, target.Item2, targetValue));
                    }
                }
            }
            clusters.Add(cluster);
        }

        // Compute the largest distance from a measured point to its nearest cluster.
        return (
            from pointPair in MeasuredPointPairs
            let clusterDistance = (
                from cluster in clusters
                let distance = cluster.DistanceFrom((int)pointPair.BaseImagePoint.X, (int)pointPair.BaseImagePoint.Y)
                orderby distance ascending
                select distance
            ).First()
            orderby clusterDistance descending
            select clusterDistance
        ).First();
    }

    /// <summary>
    /// Wrap up a list of areas covered by specific colors.
    /// </summary>
    private partial class Cluster
    {
    }
}
