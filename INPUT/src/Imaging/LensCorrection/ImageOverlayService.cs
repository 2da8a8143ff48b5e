using OpenCvSharp;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Imaging.LensCorrection;

public class ImageOverlayService : IImageOverlayService
{
    /// <summary>
    /// Wraps the segment angles of one line; fewer than two values throws, so every line passed to
    /// CalculationDistortion needs at least three points.
    /// </summary>
    class Stats(IList<double> values)
    {
        public IReadOnlyList<double> Values { get; } = values is { Count: > 1 }
            ? values.ToList().AsReadOnly()
            : throw new ArgumentException("Values must contain two or more items", nameof(values));
    }

    internal static IEnumerable<double> GetRange(double min, double max, int numDigits)
    {
        for (; min <= max;)
        {
            yield return min;
            // Rounding after each step keeps keys exact at the chosen precision, so repeated
            // addition cannot drift; with numDigits 3 the defaults -0.3..0.15 yield 451 values.
            min = Math.Round(min + 1.0 / Math.Pow(10, numDigits), numDigits);
        }
    }

    /// <summary>
    /// Returns the largest pairwise angle spread in degrees within one line, despite the name; a
    /// perfectly straight line scores 0, and i equal to j contributes 0.
    /// </summary>
    private static double CalcStats(Stats stats)
    {
        var sum = 0.0;
        for (var i = 0; i < stats.Values.Count; i++)
        {
            for (var j = i; j < stats.Values.Count; j++)
            {
                var ab = stats.Values[i] - stats.Values[j];
                // Folds the angle difference into -90..90 because line angles from Atan repeat
                // every 180 degrees; e.g. 89 and -89 differ by 178 but are only 2 degrees apart.
                ab += ab > 90 ? -180 : ab < -90 ? 180 : 0;

                ab = Math.Abs(ab);
                if (ab > sum)
                {
                    sum = ab;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Tries each k1 in the range with k2 fixed at 0, undistorts the lines, and keeps the k1 whose
    /// lines bend least in total; the returned k2 is derived from k1, e.g. k1 -0.2 gives k2 0.02.
    /// </summary>
    public (double K1, double K2) CalculationDistortion(
        IReadOnlyList<IReadOnlyList<Point2d>> lines,
        Size sourceImageSize,
        Size outputImageSize,
        (double OpacityMin, double OpacityMax)? k1Range,
        CancellationToken token)
    {
        var result = new Dictionary<double, List<Stats>>();
        // The tuple members are named Opacity but are used as the k1 lower and upper bounds; null
        // means the range -0.3 to 0.15 in steps of 0.001.
        foreach (var value in GetRange(min: k1Range?.OpacityMin ?? -0.3, max: k1Range?.OpacityMax ?? 0.15, numDigits: 3))
        {
            if (token.IsCancellationRequested)
            {
                // NaN for both coefficients signals cancellation; callers must check for it before
                // using the result.
                return (double.NaN, double.NaN);
            }

            result.Add(value, UndistortPoints(lines, sourceImageSize, outputImageSize, value, 0).Select(CalcDistance).ToList());
        }

        var k1 = 0.0;
        var internalMin = double.MaxValue;
        foreach (var item in result)
        {
            var sum = item.Value.Sum(x => CalcStats(x));
            // Strict less-than keeps the first k1 on ties, so among equal scores the smallest
            // tried value wins because the range ascends.
            if (!(sum < internalMin))
            {
                continue;
            }

            internalMin = sum;
            k1 = item.Key;
        }

        // If the range is empty, no value is tried and k1 stays 0.
        return (k1, Math.Round(k1 / -10, 3));

        static Stats CalcDistance(IList<Point2d> line)
        {
            var slope = 0.0;
            var curve = new List<double>();
            for (var i = 1; i < line.Count; i++)
            {
                // Point
                var dy = (double)(line[i].Y - line[i - 1].Y);
                var dx = (double)(line[i].X - line[i - 1].X);

                // A vertical segment divides by zero and gives infinity, handled below; two
                // identical points give 0/0, which is NaN and passes into the angle.
                slope = dy / dx;

                var theta = double.IsPositiveInfinity(slope) ? Math.PI / 2 : double.IsNegativeInfinity(slope) ? -Math.PI / 2 : Math.Atan(slope);
                var angleDegrees = theta * 180.0 / Math.PI;
                curve.Add(angleDegrees);
            }

            return new Stats(curve);
        }
    }

    /// <summary>
    /// Corrects lens distortions in the input image using the specified distortion coefficients and output parameters.
    /// </summary>
    /// <remarks>This method adjusts for lens distortion by mapping each pixel of the output image to its source
    /// position in the input image. Output pixels whose source position lies outside the input image stay transparent.
    /// The output is always a four-channel image. The method is suitable for pre-processing images
    /// before further analysis or enhancement.</remarks>
    /// <param name="image">The three-channel input image to be corrected for lens distortion.</param>
    /// <param name="outputSize">The dimensions of the output corrected image.</param>
    /// <param name="k1">The first-order radial distortion coefficient. Controls the correction of pincushion or barrel distortion. Defaults
    /// to 0.</param>
    /// <param name="k2">The second-order radial distortion coefficient. Provides finer control over distortion correction. Defaults to
    /// 0.</param>
    /// <param name="cx">The normalized x-coordinate of the center in the input image, ranging from 0 (left) to 1 (right). Defaults to 0.5
    /// (center).</param>
    /// <param name="cy">The normalized y-coordinate of the center in the input image, ranging from 0 (top) to 1 (bottom). Defaults to 0.5
    /// (center).</param>
    /// <param name="token">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>A result holding the corrected four-channel image and the bounding rectangle of the filled pixels, or no image
    /// if the operation was cancelled.</returns>
    public LensCorrectionResult LensCorrection(Mat image,
        Size outputSize,
        double k1 = 0,
        double k2 = 0,
        double cx = 0.5,
        double cy = 0.5,
        CancellationToken? token = null)
    {
        var cancel = token ?? CancellationToken.None;

        // The sampling center scales the normalized cx, cy by the input size, while the distortion
        // center is always the middle of the output.
        var center = (X: image.Width * cx, Y: image.Height * cy);

        // Maximum diagonal length
        var halfImageDiagonal = Math.Sqrt(image.Width * image.Width + image.Height * image.Height) / 2;

        Mat output = Mat.Zeros(outputSize, MatType.CV_8UC4);
        var distortionCenter = (X: output.Width / 2.0, Y: output.Height / 2.0);
        // Starting min at the far edge and max at 0 means that when no pixel maps inside the
        // input, the rectangle width and height come out zero or negative.
        var minX = output.Cols - 1;
        var minY = output.Rows - 1;
        var maxX = 0;
        var maxY = 0;

        var outputIndexer = new MatIndexer(output);
        var rows = output.Rows;
        var cols = output.Cols;
        var inputIndexer = new MatIndexer(image);


        // The outer variable named row walks columns (x) and the inner col walks rows (y);
        // Set(col, row) below is therefore (y, x), so the bounds track x in minX/maxX and y in
        // minY/maxY despite the names.
        for (var row = 0; row < cols; ++row)
        {
            if (cancel.IsCancellationRequested)
            {
                break;
            }

            for (var col = 0; col < rows; ++col)
            {
                if (cancel.IsCancellationRequested)
                {
                    break;
                }

                var (radius, radian) = ToPolar(row, col, distortionCenter);
                var f = GetSourceRadius(radius, halfImageDiagonal, k1, k2);
                var (sourceX, sourceY) = FromPolar(f, radian, center);
                // Out-of-range pixels keep alpha 0 from Mat.Zeros, which later becomes the
                // transparent border.
                if (sourceX < 0 || sourceX >= image.Width
                    || sourceY < 0 || sourceY >= image.Height)
                {
                    // If outside range, return blank
                    continue;
                }

                minX = Math.Min(minX, row);
                maxX = Math.Max(maxX, row);
                minY = Math.Min(minY, col);
                maxY = Math.Max(maxY, col);

                // Source coordinates are truncated, not interpolated, so this is nearest-pixel
                // sampling; the input must be three-channel 8-bit for the Vec3b read.
                var rgb = inputIndexer.Get<Vec3b>((int)sourceY, (int)sourceX);

                var alpha = (byte)255;

                outputIndexer.Set(col, row, new Vec4b(rgb.Item0, rgb.Item1, rgb.Item2, alpha));
            }
        }

        // The loops only break on cancellation, so the partly filled image is disposed and no
        // bounds are returned.
        if (cancel.IsCancellationRequested)
        {
            output.Dispose();
            return new LensCorrectionResult(null, default);
        }

        return new LensCorrectionResult(output, new(minX, minY, maxX - minX + 1, maxY - minY + 1));
    }

    public IList<Point2d> LensCorrectionPoints(
        IReadOnlyList<Point2d> points,
        Size sourceImageSize,
        Size targetImageSize,
        double k1,
        double k2)
    {
        // Wraps the single point list as one line, so Single always succeeds.
        return UndistortPoints([points], sourceImageSize, targetImageSize, k1, k2).Single();
    }

    /// <summary>
    /// Aligns an overlay image to a base image using corresponding interest points by computing and applying a
    /// homography transformation.
    /// </summary>
    /// <remarks>Overlay alignment is suitable for scenarios such as image stitching, augmented reality, or
    /// visual inspection where registration of two images is required. The method does not modify the input images;
    /// debug drawing is done on copies. If not enough valid correspondences are found, a null overlay may be
    /// returned.</remarks>
    /// <param name="baseImage">The base image to which the overlay image will be aligned. Must not be null.</param>
    /// <param name="overlayImage">The image to be transformed and aligned onto the base image. Must not be null.</param>
    /// <param name="baseImagePoints">A collection of points in the base image corresponding to those in overlayImagePoints. Must not be null and must
    /// contain at least four matching points.</param>
    /// <param name="overlayImagePoints">A collection of points in the overlay image corresponding to those in baseImagePoints. Must not be null and must
    /// contain the same number of points as baseImagePoints.</param>
    /// <param name="token">A cancellation token that can be used to cancel the operation. If cancellation is requested, the method returns
    /// immediately with a null overlay.</param>
    /// <param name="flags">Options that control additional output and debug information generated during alignment.</param>
    /// <returns>An ImageAlignmentResult containing the aligned overlay image, or null if alignment fails or is cancelled.</returns>
    /// <exception cref="ArgumentNullException">Thrown if baseImage, overlayImage, baseImagePoints, or overlayImagePoints is null.</exception>
    /// <exception cref="ArgumentException">Thrown if baseImagePoints and overlayImagePoints do not have the same number of points.</exception>

    public ImageAlignmentResult AlignImages(Mat baseImage,
        Mat overlayImage,
        ICollection<Point2d> baseImagePoints,
        ICollection<Point2d> overlayImagePoints,
        CancellationToken token,
        ImageAlignmentOptions flags)
    {
        ArgumentNullException.ThrowIfNull(baseImage);
        ArgumentNullException.ThrowIfNull(overlayImage);
        ArgumentNullException.ThrowIfNull(baseImagePoints);
        ArgumentNullException.ThrowIfNull(overlayImagePoints);

        if (baseImagePoints.Count != overlayImagePoints.Count)
        {
            throw new ArgumentException($"Number of interest points does not match.[{baseImagePoints.Count} != {overlayImagePoints.Count}]");
        }

        var debugImages = new List<Mat>();
        if (flags.HasFlag(ImageAlignmentOptions.IncludeDebugStepImages))
        {
            // Display the base image points
            var baseDebugImage = baseImage.Clone();
            baseDebugImage.DrawPoints(points: baseImagePoints, color: Scalar.Lime, pointSize: 10);
            debugImages.Add(baseDebugImage);

            // Display the overlay image points
            var overlayDebugImage = overlayImage.Clone();
            overlayDebugImage.DrawPoints(points: overlayImagePoints, color: Scalar.OrangeRed, pointSize: 10);
            debugImages.Add(overlayDebugImage);

            if (token.IsCancellationRequested)
            {
                return new ImageAlignmentResult(null, debugImages);
            }
        }

        // HomographyMethods.None uses all point pairs by least squares, so the RANSAC threshold,
        // iteration and confidence arguments do not take effect here.
        var transform = Cv2.FindHomography(overlayImagePoints,
                                           baseImagePoints,
                                           HomographyMethods.None,
                                           ransacReprojThreshold: 3,
                                           maxIters: 2000,
                                           confidence: 0.995);

        // The try ensures the homography matrix is disposed on every return path, including
        // cancellations.
        try
        {
            if (token.IsCancellationRequested)
            {
                return new ImageAlignmentResult(null, debugImages);
            }

            // Get transformed points
            var transformedPoints = Cv2.PerspectiveTransform(overlayImagePoints, transform).ToList();

            if (flags.HasFlag(ImageAlignmentOptions.IncludeDebugStepImages))
            {
                var baseDebugImage2 = baseImage.Clone();

                baseDebugImage2.DrawPoints(
                    points: baseImagePoints,
                    color: Scalar.Lime,
                    pointSize: 10);
                baseDebugImage2.DrawPoints(
                    transformedPoints,
                    Scalar.OrangeRed,
                    10);
                debugImages.Add(baseDebugImage2);

                var transformedImage = ApplyTransform(baseImage, overlayImage, transform);

                transformedImage.DrawPoints(
                    transformedPoints,
                    Scalar.OrangeRed,
                    10);
                transformedImage.DrawPoints(
                    points: baseImagePoints,
                    color: Scalar.Lime,
                    pointSize: 10);

                debugImages.Add(transformedImage);

                if (token.IsCancellationRequested)
                {
                    return new ImageAlignmentResult(null, debugImages);
                }
            }

            // The bare block below only scopes the using variables; aligned is the overlay warped
            // into the base image frame.
            using var aligned = new Mat();
            {
                using var overlayClone = overlayImage.Clone();

                ApplyTransform(
                    overlayClone,
                    aligned,
                    transform,
                    baseImage.Size());

                if (token.IsCancellationRequested)
                {
                    return new ImageAlignmentResult(null, debugImages);
                }

                // After the homography, a rigid warp driven by the transformed and base points
                // corrects the residual misfit at each point.
                using var warp = new ImageWarpRigid
                {
                    Alpha = 1
                };

                using var overlay = warp.SetAllAndGenerate(aligned,
                    transformedPoints,
                    baseImagePoints,
                    baseImage.Width,
                    baseImage.Height,
                    token);

                if (overlay is null || token.IsCancellationRequested)
                {
                    return new ImageAlignmentResult(null, debugImages);
                }

                if (flags.HasFlag(ImageAlignmentOptions.IncludeDebugStepImages))
                {
                    var warpTransformed = overlay.Clone();

                    // Draw Transformed Points
                    warpTransformed.DrawPoints(
                        points: baseImagePoints,
                        color: Scalar.Lime,
                        pointSize: 10
                    );

                    debugImages.Add(warpTransformed);

                    if (token.IsCancellationRequested)
                    {
                        return new ImageAlignmentResult(null, debugImages);
                    }
                }

                // Clone because overlay is disposed when this scope ends.
                return new ImageAlignmentResult(overlay.Clone(), debugImages);
            }
        }
        finally
        {
            transform.Dispose();
        }
    }

    /// <summary>
    /// Combines two images by adding the contents of the overlay image to the base image, optionally restricted to a
    /// specified region.
    /// </summary>
    /// <remarks>The method applies a mask taken from the alpha channel of a four-channel overlay image, or else from
    /// the filled outlines of its non-black pixels, and, if specified, a crop rectangle. The result is a new image of the
    /// same type and size as the base image, with overlay content blended in the masked region. Neither input image is modified.</remarks>
    /// <param name="baseImage">The base image to which the overlay image will be added. Must not be null and must be the same size as
    /// overlayImage.</param>
    /// <param name="overlayImage">The image to overlay onto the base image. Must not be null and must be the same size as baseImage.</param>
    /// <param name="crop">An optional rectangle defining the region of the base and overlay images to combine. If null, the entire image
    /// area is used.</param>
    /// <returns>A CombineImageResult containing the resulting image after combining the base and overlay images according
    /// to the specified crop region.</returns>
    /// <exception cref="ArgumentNullException">Thrown if baseImage or overlayImage is null.</exception>
    /// <exception cref="ArgumentException">Thrown if baseImage and overlayImage do not have the same size.</exception>
    public CombineImageResult CombineImages(Mat baseImage, Mat overlayImage, Rect? crop)
    {
        ArgumentNullException.ThrowIfNull(baseImage);
        ArgumentNullException.ThrowIfNull(overlayImage);
        if (baseImage.Size() != overlayImage.Size())
        {
            throw new ArgumentException("Images must have the same size.");
        }

        // Create mask
        using var mask = CreateMask();

        // Apply Crop
        if (crop != null)
        {
            using Mat maskRoi = Mat.Zeros(mask.Size(), mask.Type());
            maskRoi.Rectangle(crop.Value, Scalar.White, thickness: -1);
            Cv2.BitwiseAnd(mask, maskRoi, mask);
        }

        var combString = baseImage.Clone();
        using var bg = Mat.Zeros(combString.Size(), combString.Type());
        // The overlay is converted to BGR so its type matches the base for Add; this assumes the
        // base is three-channel BGR.
        using var overlayString = overlayImage.ToBgr();

        // ANDing with zeros under the mask clears the base pixels there, so the Add below places
        // overlay pixels without summing with the base.
        Cv2.BitwiseAnd(combString, bg, combString, mask: mask);
        Cv2.Add(overlayString, combString, combString, mask: mask);

        return new CombineImageResult(combString);

        Mat CreateMask()
        {
            if (overlayImage.Channels() == 4)
            {
                // Clone detaches the alpha channel so the crop AND cannot write back into the
                // overlay image.
                return overlayImage.ExtractChannel(3).Clone();
            }

            using var gray = overlayImage.ConvertToGrayScale();
            // Threshold 1 marks every pixel with gray value above 1 as covered.
            using var binary = gray.Threshold(1, 255, ThresholdTypes.Binary);
            // Filling only external contours also covers dark holes inside the overlay, so black
            // details inside it are copied too.
            binary.FindContours(out var contours, out _, RetrievalModes.External, ContourApproximationModes.ApproxSimple);

            Mat filled = Mat.Zeros(baseImage.Size(), MatType.CV_8UC1);
            filled.FillPoly(contours, Scalar.White);
            return filled;
        }
    }

    private static Mat ApplyTransform(Mat baseImage, Mat overlay, Mat transform)
    {
        var structImage = baseImage.Clone();
        using var mask = new Mat(overlay.Size(), MatType.CV_8UC1, Scalar.White);
        using var blackBorder = Mat.Zeros(structImage.Size(), structImage.Type());
        using var overlayTransformed = new Mat();

        // Warping an all-white mask with the same transform marks which base pixels receive
        // overlay content.
        ApplyTransform(mask, mask, transform, structImage.Size());
        ApplyTransform(overlay, overlayTransformed, transform, structImage.Size());
        Cv2.BitwiseAnd(baseImage, blackBorder, structImage, mask);
        Cv2.BitwiseOr(structImage, overlayTransformed, structImage, mask);

        return structImage;
    }

    private static void ApplyTransform(InputArray src, OutputArray dst, Mat transform, Size size)
    {
        // A 3-row matrix is a homography; a 2x3 matrix is affine.
        if (transform.Height == 3)
        {
            Cv2.WarpPerspective(src, dst, transform, size);
        }
        else
        {
            Cv2.WarpAffine(src, dst, transform, size);
        }
    }

    private static IEnumerable<IList<Point2d>> UndistortPoints(
        IReadOnlyList<IReadOnlyList<Point2d>> lines,
        Size sourceImageSize,
        Size targetImageSize,
        double k1,
        double k2)
    {
        var halfImageDiagonal = Math.Sqrt(sourceImageSize.Width * sourceImageSize.Width + sourceImageSize.Height * sourceImageSize.Height) / 2;
        var distortionCenter = (X: sourceImageSize.Width / 2.0, Y: sourceImageSize.Height / 2.0);
        var center = (X: targetImageSize.Width / 2.0, Y: targetImageSize.Height / 2.0);

        var result = new List<IList<Point2d>>();

        foreach (var line in lines)
        {
            var resultLine = new List<Point2d>();
            result.Add(resultLine);

            foreach (var item in line)
            {
                // Points are polar around the source center but rebuilt around the target center,
                // so a size change recenters them.
                var (radius, radian) = ToPolar(item.X, item.Y, distortionCenter);

                // Inverts the distortion, since GetSourceRadius maps output radius to source
                // radius; solving for the radius that maps onto this point undistorts it.
                var solvedRadius = Convergence(
                    targetValue: radius,
                    epsilon: 0.001,
                    function: value => GetSourceRadius(value, halfImageDiagonal, k1, k2),
                    maxIterations: 10);
                var point = FromPolar(solvedRadius, radian, center);
                // Coordinates are truncated to whole pixels, which quantizes the angle scores used
                // to pick k1.
                resultLine.Add(new Point2d((int)point.X, (int)point.Y));
            }
        }

        return result;
    }

    // Convert to polar coordinates
    private static (double Radius, double Angle) ToPolar(double x, double y, (double X, double Y) center)
    {
        x -= center.X;
        y -= center.Y;
        // Polar radius (radius) and radian (Radian)
        // Radian: -π ~ π
        // Convert arc to angle = Radian * 180.0 / Math.Pi
        var radius = Math.Sqrt(x * x + y * y);
        var radian = Math.Atan2(y, x);
        return (radius, radian);
    }

    // Convert to orthogonal coordinates
    private static (double X, double Y) FromPolar(double radius, double angleRadians, (double X, double Y) center)
    {
        var x = radius * Math.Cos(angleRadians) + center.X;
        var y = radius * Math.Sin(angleRadians) + center.Y;
        return (x, y);
    }

    /// <summary>
    /// Finds an input value for which the specified function returns a value close to the target value, using an
    /// iterative convergence method.
    /// </summary>
    /// <remarks>The method uses a fixed-point iterative approach to approximate the solution. The function
    /// should be continuous and the target value attainable within the specified tolerance and iteration count.
    /// If the function does not converge within the allowed iterations, the last estimate is returned.</remarks>
    /// <param name="targetValue">The value that the function should return when evaluated at the solution. Typically, this is the target
    /// output of the function.</param>
    /// <param name="epsilon">The maximum allowed absolute difference between the function result and the target value for convergence.
    /// Smaller values result in more precise solutions but may require more iterations.</param>
    /// <param name="function">A function whose single input parameter is used in the search for a value that produces an output close to
    /// the target value. The function should be continuous in the region of interest.</param>
    /// <param name="maxIterations">The maximum number of corrections to perform before giving up and returning the last estimate.</param>
    /// <returns>A value of type double such that the function evaluated at this value is within the specified epsilon of the
    /// target value, or the last estimate if no such value was found in time.</returns>
    private static double Convergence(double targetValue, double epsilon, Func<double, double> function, int maxIterations = 10)
    {
        var a = 0.0;
        var b = targetValue;
        // The update subtracts the residual from the estimate, which settles when the function's
        // slope stays near 1; with 10 iterations up to 11 evaluations are made.
        for (var i = 0; ; i++)
        {
            a = function(b) - targetValue;
            if (Math.Abs(a) <= epsilon || i >= maxIterations)
            {
                return b;
            }

            b -= a;
        }
    }

    private static double GetSourceRadius(
        double radius,
        double halfImageDiagonal,
        double k1,
        double k2)
    {
        // Calculate distortion coefficient
        // Barrel Distortion: k1 < 0
        // Pincushion Distortion: k1 > 0
        var val = radius * (1 + k1 * Math.Pow(radius / halfImageDiagonal, 2) + k2 * Math.Pow(radius / halfImageDiagonal, 4));

        return val;
    }
}
