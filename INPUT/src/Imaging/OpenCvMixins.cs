using OpenCvSharp;
using OpenCvSharp.Flann;

namespace INPUT.Imaging;

/// <summary>
/// Provides extension methods for OpenCV Mat objects.
/// </summary>
internal static class OpenCvMixins
{
    /// <summary>
    /// LSH index parameters suit binary descriptors such as ORB's, which is what this matcher
    /// receives.
    /// </summary>
    private static DescriptorMatcher FlannBasedMatcher() =>
      new FlannBasedMatcher(
        new LshIndexParams(6, 12, 2),
        new SearchParams(32)
      );

    /// <summary>
    /// Converts an image to grayscale based on its number of channels.
    /// </summary>
    /// <param name="image">The source image.</param>
    /// <returns>A grayscale image.</returns>
    /// <exception cref="InvalidOperationException">Thrown when channel count is unsupported.</exception>
    public static Mat ConvertToGrayScale(this Mat image)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        return image.Channels() switch
        {
            1 => image.Clone(),
            3 => image.CvtColor(ColorConversionCodes.BGR2GRAY),
            4 => image.CvtColor(ColorConversionCodes.BGRA2GRAY),
            _ => throw new InvalidOperationException($"Image should be 1-channel, 3-channel or 4-channel. It is {image.Channels()}-channel.")
        };
    }

    /// <summary>
    /// Converts an image to 3-channel BGR based on its number of channels.
    /// </summary>
    public static Mat ToBgr(this Mat image)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        return image.Channels() switch
        {
            1 => image.CvtColor(ColorConversionCodes.GRAY2BGR),
            3 => image.Clone(),
            4 => image.CvtColor(ColorConversionCodes.BGRA2BGR),
            _ => throw new InvalidOperationException($"Image should be 1-channel, 3-channel or 4-channel. It is {image.Channels()}-channel.")
        };
    }

    /// <summary>
    /// Converts an image to 4-channel BGRA based on its number of channels.
    /// </summary>
    public static Mat ToBgra(this Mat image)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        return image.Channels() switch
        {
            1 => image.CvtColor(ColorConversionCodes.GRAY2BGRA),
            3 => image.CvtColor(ColorConversionCodes.BGR2BGRA),
            4 => image.Clone(),
            _ => throw new InvalidOperationException($"Image should be 1-channel, 3-channel or 4-channel. It is {image.Channels()}-channel.")
        };
    }

    /// <summary>
    /// Places the current image within a larger image of the specified size, adding transparent padding.
    /// </summary>
    /// <param name="image">The original image.</param>
    /// <param name="targetSize">The target size to pad the image to.</param>
    /// <returns>A new image with transparent padding.</returns>
    public static Mat PadAlphaTo(this Mat image, Size targetSize)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        // Only an image that already meets both target dimensions is returned unpadded, as a copy,
        // so the caller always owns the result.
        if (image.Width >= targetSize.Width
            && image.Height >= targetSize.Height)
        {
            return image.Clone();
        }

        // Centres the image in the target. Example: a 100x50 image padded to 120x80 gives left 10,
        // top 15, right 110 and bottom 65, so the copied region is exactly 100x50.
        var left = Math.Max((targetSize.Width - image.Width) / 2, 0);
        var top = Math.Max((targetSize.Height - image.Height) / 2, 0);
        var right = Math.Min(left + image.Width, targetSize.Width - left);
        var bottom = Math.Min(top + image.Height, targetSize.Height - top);

        // Zero-filled with 4 channels, so the border is fully transparent (alpha 0). The depth of
        // the source is kept.
        Mat paddedImage = Mat.Zeros(targetSize, MatType.MakeType(image.Depth(), 4)); // Initialize to all zeros

        using var mat = image.ToBgra();
        var sourceLeft = Math.Max((image.Width - targetSize.Width) / 2, 0);
        var sourceTop = Math.Max((image.Height - targetSize.Height) / 2, 0);
        using var source = mat[new Rect(sourceLeft, sourceTop, right - left, bottom - top)];
        paddedImage[top, bottom, left, right] = source;

        return paddedImage;
    }

    /// <summary>
    /// Draws a series of points on top of an image, represented as markers.
    /// </summary>
    public static void DrawPoints(
        this Mat image,
        IEnumerable<System.Windows.Point> points,
        Scalar color,
        int pointSize = 20)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));
        ArgumentNullException.ThrowIfNull(points, nameof(points));

        // Coordinates are truncated toward zero. Each marker is a pointSize-pixel cross one pixel thick.
        foreach (var point in points)
            image.DrawMarker(new OpenCvSharp.Point((int)point.X, (int)point.Y), color, MarkerTypes.Cross, pointSize, 1, LineTypes.Link8);
    }

    /// <summary>
    /// Draws a series of OpenCV points on top of an image, represented as markers.
    /// </summary>
    public static void DrawPoints(this Mat image, IEnumerable<Point2d> points, Scalar color, int pointSize = 20)
        => image.DrawPoints(points.Select(p => new System.Windows.Point(p.X, p.Y)), color, pointSize);

    /// <summary>
    /// Draws each point as a cross with its 1-based number beside it.
    /// </summary>
    public static void DrawNumberedPoints(this Mat image, IEnumerable<System.Windows.Point> points, Scalar color, int pointSize = 20)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));
        ArgumentNullException.ThrowIfNull(points, nameof(points));

        var number = 1;
        foreach (var point in points)
        {
            var position = new OpenCvSharp.Point((int)point.X, (int)point.Y);
            image.DrawMarker(position, color, MarkerTypes.Cross, pointSize, 1, LineTypes.Link8);
            image.PutText((number++).ToString(System.Globalization.CultureInfo.InvariantCulture),
                new OpenCvSharp.Point(position.X + pointSize / 2, position.Y - pointSize / 2),
                HersheyFonts.HersheySimplex, 1, color, 2);
        }
    }

    /// <summary>
    /// Warps the image in place by the homography that maps the source points onto the target points.
    /// </summary>
    public static void FindHomography(this Mat image, IEnumerable<Point2d> sourcePoints, IEnumerable<Point2d> targetPoints)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        using var homography = Cv2.FindHomography(sourcePoints, targetPoints);
        Cv2.WarpPerspective(image, image, homography, image.Size());
    }

    /// <summary>
    /// The image encoded as JPEG, in base64.
    /// </summary>
    public static string ToBase64Jpg(this Mat image)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        return Convert.ToBase64String(image.ImEncode(".jpg"));
    }

    /// <summary>
    /// Draws a straight line between two points on top of an image.
    /// </summary>
    /// <param name="image">The image on which to draw the line.</param>
    /// <param name="start">The starting point of the line.</param>
    /// <param name="end">The ending point of the line.</param>
    /// <param name="color">The color of the line.</param>
    /// <param name="thickness">The thickness of the line in pixels (default is 1).</param>
    public static void DrawLine(this Mat image, System.Windows.Point start, System.Windows.Point end, Scalar color, int thickness = 1)
    {
        ArgumentNullException.ThrowIfNull(image, nameof(image));

        // Trims or extends the colour to the image's channel count before drawing.
        color = UpdateColorForChannels(color, image.Channels());

        image.Line((int)start.X, (int)start.Y, (int)end.X, (int)end.Y, color, thickness, LineTypes.Link8, 0);
    }

    /// <summary>
    /// Yields each of the four corner points of the rectangle individually in rotating clockwise order,
    /// starting with the top-left corner.
    /// </summary>
    public static IEnumerable<Point2d> GetPoints(this Rect rectangle)
    {
        // Corners follow the order top-left, top-right, bottom-right, bottom-left.
        yield return new Point2d(rectangle.Left, rectangle.Top);
        yield return new Point2d(rectangle.Right, rectangle.Top);
        yield return new Point2d(rectangle.Right, rectangle.Bottom);
        yield return new Point2d(rectangle.Left, rectangle.Bottom);
    }

    /// <summary>
    /// Casting to int truncates fractional coordinates and sizes.
    /// </summary>
    public static Rect ToOpenCvRect(this System.Windows.Rect rect) =>
      new Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
    
    public static System.Windows.Rect ToWindowsRect(this Rect rect) =>
      new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);

    public static Point2d ToPoint2d(this System.Windows.Point point) =>
      new Point2d(point.X, point.Y);

    /// <summary>
    /// Updates the color scalar based on the number of channels.
    /// </summary>
    private static Scalar UpdateColorForChannels(Scalar color, int channels) =>
      channels switch
      {
        1 => new Scalar(color.Val0),
        3 => new Scalar(color.Val0, color.Val1, color.Val2),
        4 when color.Val3 <= 0 => new Scalar(color.Val0, color.Val1, color.Val2, 255),
        _ => color
      };

    /// <summary>
    /// Checks if the vector components are all zero (RGB or BGR arrangement irrelevant).
    /// </summary>
    public static bool IsZero(this Vec3b vector) =>
      vector.Item0 == 0 && vector.Item1 == 0 && vector.Item2 == 0;

    /// <summary>
    /// Lightens a scalar color by adjusting its brightness.
    /// </summary>
    public static Scalar Lighten(this Scalar color, byte lightValue = 248)
    {
        var hls = new Vec3b();
        var bgr = new Vec3b();

        using var hlsMat = new Mat(1, 1, MatType.CV_8UC3);
        using var bgrMat = new Mat(1, 1, MatType.CV_8UC3);

        // The colour's first three components are treated as BGR for the HLS round trip.
        hlsMat.Set(0, 0, color.ToVec3b());

        Cv2.CvtColor(hlsMat, bgrMat, ColorConversionCodes.BGR2HLS);
        hls = bgrMat.Get<Vec3b>(0, 0);

        // Index 1 of an HLS triple is lightness; the default 248 pushes the colour close to white
        // while keeping its hue.
        hls[1] = lightValue;
        hlsMat.Set(0, 0, hls);

        Cv2.CvtColor(hlsMat, bgrMat, ColorConversionCodes.HLS2BGR);
        bgr = bgrMat.Get<Vec3b>(0, 0);

        // FromRgb takes red first, so passing Item2, Item1, Item0 restores the BGR order taken
        // from the Mat.
        return Scalar.FromRgb(bgr.Item2, bgr.Item1, bgr.Item0);
    }

    /// <summary>
    /// Performs a bitwise 'OR' operation between the provided image and each of the masks,
    /// resulting in a new image.
    /// </summary>
    public static Mat BitwiseOr(
        this Mat image,
        params Mat[] masks)
    {
        // Masks must match the image's size and type for BitwiseOr. With no masks the result is a
        // plain copy.
        var output = image.Clone();
        var index = 0;

        Mat? mask;
        while (index < masks.Length)
        {
            mask = masks[index];

            Cv2.BitwiseOr(output, mask, output);

            index++;
        }

        return output
          ?? throw new InvalidOperationException(Strings.Error_ProcessingCouldNotProceed);
    }

    /// <summary>
    /// Executes a bitwise 'OR' operation on all of the specified masks,
    /// resulting in a new image.
    /// </summary>
    public static Mat BitwiseOr(this IEnumerable<Mat> masks)
    {
        Mat? output = default;

        // The first mask is cloned so that the inputs are never modified. An empty sequence leaves
        // output null and throws.
        foreach (var mask in masks)
        {
            if (output is null)
                output = mask.Clone();
            else
                Cv2.BitwiseOr(output, mask, output);
        }

        return output
          ?? throw new InvalidOperationException(Strings.Error_ProcessingCouldNotProceed);
    }

    /// <summary>
    /// Provides a per-thread accessor to Oriented FAST and Rotated BRIEF (ORB) image descriptors.
    /// </summary>
    private static ThreadLocal<ORB> Orb
    {
        get;
    } = new ThreadLocal<ORB>(() => ORB.Create());

    /// <summary>
    /// Detects Oriented FAST and Rotated BRIEF (ORB) descriptors on the given image.
    /// The keypoints are returned as an out parameter, while the descriptor is placed in the given descriptors parameter.
    /// </summary>
    public static void DetectOrb(
        this Mat image,
        out KeyPoint[] keypoints,
        Mat descriptors)
    {
        var orb = Orb.Value;
        using var mask = new Mat();

        orb.DetectAndCompute(image, mask, out keypoints, descriptors);
    }

    /// <summary>
    /// Provides a per-thread accessor to an instance of a FLANN-based matcher.
    /// </summary>
    private static ThreadLocal<DescriptorMatcher> Flann
    {
        get;
    } = new ThreadLocal<DescriptorMatcher>(FlannBasedMatcher);

    /// <summary>
    /// Attempts to align the given image based on a template's ORB keypoints and descriptors. 
    /// </summary>
    public static Mat Align(this Mat image, KeyPoint[] templateKeypoints, Mat templateDescriptors)
    {
        // With no template keypoints there is nothing to match, so a copy is returned and the
        // caller always owns the result.
        if (templateKeypoints.Length == default)
            return image.Clone();

        using var descriptors = new Mat();
        image.DetectOrb(out var imageKeypoints, descriptors);

        // The image descriptors are the query and the template the train set, so QueryIdx indexes
        // imageKeypoints and TrainIdx indexes templateKeypoints below.
        var kmatches = Flann.Value.KnnMatch(descriptors, templateDescriptors, 2);

        // Lowe-style ratio test: a match is kept only when its best distance is under 0.75 of the
        // second best. Query rows with fewer than two neighbours are dropped. At most the 50
        // closest survivors feed the homography.
        var bestMatches = kmatches
          .Where(kmatch => kmatch.Length == 2 && (kmatch[0].Distance < 0.75 * kmatch[1].Distance))
          .Select(kmatch => kmatch[0])
          .OrderBy(dm => dm.Distance)
          .Take(50)
          .ToList();

        if (bestMatches.Count == 0)
            return image.Clone();

        var imagePoints = bestMatches.Select(dm => imageKeypoints[dm.QueryIdx].Pt).Select(point => new Point2d(point.X, point.Y));
        var templatePoints = bestMatches.Select(dm => templateKeypoints[dm.TrainIdx].Pt).Select(point => new Point2d(point.X, point.Y));

        var homography = Cv2.FindHomography(
            srcPoints: imagePoints,
            dstPoints: templatePoints,
            method: HomographyMethods.Ransac,
            ransacReprojThreshold: 3.0,
            mask: null,
            maxIters: 2000,
            confidence: 0.995); ;

        try
        {
            // FindHomography gives an empty matrix when no model is found; in that case the image
            // is returned unchanged as a copy. The warped output has the input's size, and
            // uncovered areas are filled with zeros.
            return homography.Size() == default
                ? image.Clone()
                : image.WarpPerspective(homography, image.Size(), InterpolationFlags.Linear, BorderTypes.Constant);
        }
        finally
        {
            homography?.Dispose();
        }
    }

    /// <summary>
    /// Blends the given background image with a foreground that contains an alpha channel.
    /// </summary>
    /// <param name="background">A sufficiently-sized three-channel image to paint over.</param>
    /// <param name="foreground">A precisely-sized BGRA image with a transparency channel.</param>
    public static Mat BlendWithAlphaChannel(this Mat background, Mat foreground)
    {
        // An empty Mat is rejected up front because the ROI and split steps below need pixels to
        // work on.
        if (background.Empty()) throw new ArgumentNullException(nameof(background));
        if (foreground.Empty()) throw new ArgumentNullException(nameof(foreground));

        var channels = foreground.Channels();

        if (channels != 4) throw new ArgumentException(Strings.Error_ChannelsFour, nameof(foreground));

        var h = background.Rows;
        var r = foreground.Rows;
        var w = background.Cols;
        var c = foreground.Cols;
        var height = Math.Min(h, r);
        var width = Math.Min(w, c);
        // When the background is wider, the foreground's region sits centred in it; when the
        // foreground is wider, its centre is cut out instead. Example: background 640x480 and
        // foreground 600x500 give width 600, height 480, horizontalBackground 20 and
        // verticalForeground 10.
        var horizontalBackground = w > c ? (w - c) / 2 : 0;
        var horizontalForeground = c > w ? (c - w) / 2 : 0;
        var verticalBackground = h > r ? (h - r) / 2 : 0;
        var verticalForeground = r > h ? (r - h) / 2 : 0;

        var backgroundRect = new Rect(horizontalBackground, verticalBackground, width, height);
        var foregroundRect = new Rect(horizontalForeground, verticalForeground, width, height);
        using var backgroundRoi = background[backgroundRect];
        using var foregroundRoi = foreground[foregroundRect];

        using var backgroundClone = new Mat();
        using var foregroundClone = new Mat();
        using var foregroundMerged = new Mat();
        using var backgroundMerged = new Mat();
        using var alphaChannel = new Mat();
        using var invertedAlphaChannel = new Mat();
        using var foregroundTemp = new Mat();
        using var backgroundTemp = new Mat();
        // This Mat is not disposed here because it is the return value, and ownership passes to
        // the caller.
        var outputType = new Mat();
        using var reinterpretedAlpha = new Mat();
        using var multipliedForegroundBgr = new Mat();
        using var multipliedBackgroundBgr = new Mat();
        using var added = new Mat();

        var channelsSplit = Array.Empty<Mat>();

        try
        {
            channelsSplit = Cv2.Split(foregroundRoi);
            channelsSplit[3].CopyTo(alphaChannel);
            Cv2.Merge([channelsSplit[0], channelsSplit[1], channelsSplit[2]], foregroundClone);

            // A 4-channel background is reduced to BGR so that it has the same three channels as
            // the foreground colour planes in the multiply and add below.
            if (backgroundRoi.Type() == MatType.CV_8UC4)
                Cv2.CvtColor(backgroundRoi, backgroundClone, ColorConversionCodes.BGRA2BGR);
            else
                backgroundRoi.CopyTo(backgroundClone);

            // Scales alpha from the 0..255 byte range to 0..1, so 255 becomes 1.0 and 128 becomes
            // about 0.502. The weights used below rely on this range.
            alphaChannel.ConvertTo(reinterpretedAlpha, MatType.CV_32FC1, 1 / 255.0, 0);

            Cv2.Subtract(new Scalar(1), reinterpretedAlpha, invertedAlphaChannel);
            foregroundClone.ConvertTo(foregroundTemp, MatType.CV_32FC3, 1, 0);
            backgroundClone.ConvertTo(backgroundTemp, MatType.CV_32FC3, 1, 0);

            // The single alpha plane is repeated three times because Multiply needs operands with
            // the same channel count as the BGR planes.
            Mat[] channelsDepth = [reinterpretedAlpha, reinterpretedAlpha, reinterpretedAlpha];
            Mat[] channelsInverted = [invertedAlphaChannel, invertedAlphaChannel, invertedAlphaChannel];

            Cv2.Merge(channelsDepth, foregroundMerged);
            Cv2.Merge(channelsInverted, backgroundMerged);

            Cv2.Multiply(foregroundTemp, foregroundMerged, multipliedForegroundBgr);
            Cv2.Multiply(backgroundTemp, backgroundMerged, multipliedBackgroundBgr);
            Cv2.Add(multipliedForegroundBgr, multipliedBackgroundBgr, added);

            // Each pixel becomes fg*a + bg*(1-a) and is converted back to the background's type.
            // With a = 0.502, fg 200 and bg 100, the result is about 150.
            added.ConvertTo(outputType, backgroundClone.Type(), 1, 0);
        }
        finally
        {
            // Split allocates a new Mat per channel, so these are released even when a step above
            // throws.
            foreach (var channel in channelsSplit)
                channel.Dispose();
        }

        return outputType;
    }
}
