/*
 * Builds an LED detection preview from a video and then uses it to find LED positions and to read
 * each LED's on or off state in a later image. GenerateDetectionPreview has ffmpeg write up to 200
 * frames into a temporary directory. It then folds them into per-pixel minimum and maximum Lab
 * images, plus ORB key points from the first frame. DetectLeds turns the gap between those two
 * images, together with colour masks, into blob centres for a LightboardGrid. DetectLedStates then
 * marks each light as on when a blob lies near its grid position, and Align warps frames onto the
 * preview's first frame.
 */
using INPUT.Imaging;
using INPUT.Lib;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using Rect = System.Windows.Rect;
using System.IO;

namespace INPUT.ViewModels.VfrLightboard;

public partial class LedDetectionService : ILedDetectionService
{
    /// <summary>
    /// Used to log the exceptions that the public methods catch and swallow.
    /// </summary>
    private readonly ILogger<LedDetectionService> _Logger;
    /// <summary>
    /// Supplies the temporary directory that receives the extracted frames.
    /// </summary>
    private readonly ITempFileManager _TempFileManager;

    public LedDetectionService(ITempFileManager tempFileManager, ILogger<LedDetectionService> logger)
    {
        ArgumentNullException.ThrowIfNull(tempFileManager);
        ArgumentNullException.ThrowIfNull(logger);

        _TempFileManager = tempFileManager;
        _Logger = logger;
    }

    public async Task<LedPreview> GenerateDetectionPreview(LedPreviewRequest request, IProgress<double>? progress,
        CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(request);
        // Only the first execution graph is used; a missing graph, or one whose entries are all
        // null, is rejected.
        var graph = request.Node.GetExecutionGraphs().FirstOrDefault();
        if (graph is null || graph.All(x => x is null))
            throw new ArgumentException("", nameof(request));

        return await _TempFileManager.DoInTempDirectory(async tempDir =>
        {
            // Frame extraction must finish before the directory is listed, otherwise the
            // accumulator would see a partial frame set.
            await Accumulate(graph, tempDir, token).ConfigureAwait(false);
            var preview = Accumulate(tempDir.GetFiles(), request.AlignImages, progress, token);
            token.ThrowIfCancellationRequested();
            return preview;
        }, _Logger).ConfigureAwait(false);
    }

    private static async Task Accumulate(ExecutionGraph graph, DirectoryInfo tempDir, CancellationToken token)
    {
        // Has ffmpeg write frames to tempDir as numbered BMP files (%05d gives five-digit names),
        // at a constant frame rate and capped at 200 frames, overwriting files already there.
        var processor = new FfmpegExecutionProcessor(graph,
            [
                new SingleVideoStreamModifier(),
                new GenericArgumentsModifier(modifiers =>
                {
                    modifiers.Add(new OverwriteOutputArgument());
                    modifiers.Add(new OutputArgument(tempDir.FullName + @"\%05d.bmp")
                    {
                        ModifierArguments = 
                            { new VideoSyncArgument(VideoSyncOption.Cfr), new ForceOutputCodecArgument("image2"), new LimitVideoFramesArgument(200) },
                    });
                })
            ],
            Locator.GetRequiredService<IServiceProvider>(),
            Locator.GetRequiredService<ILogger<FfmpegExecutionProcessor>>()
        );
        var executionSettings = new ExecutionSettings(FileConflictStrategy.Overwrite, true, token);
        await processor.Execute(executionSettings);
    }

    private static LedPreview Accumulate(IReadOnlyList<FileInfo> frames, bool alignImages,
        IProgress<double>? progress, CancellationToken token)
    {
        // Both accumulators start null; the first frame read creates them, and every later frame
        // is merged into them in place.
        Mat? maximum = null, minimum = null;
        using var features = new Mat();
        var keyPoints = Array.Empty<KeyPoint>();
        // Each frame adds 1 / frames.Count, so with 200 frames progress climbs by 0.005 per frame
        // and reaches 1 after the last.
        var progression = 0d;
        foreach (var frame in frames)
        {
            using var matrix = Cv2.ImRead(frame.FullName);
            token.ThrowIfCancellationRequested();

            if (maximum is null)
            {
                // The first frame is the reference: its key points and descriptors are kept, and
                // later frames are aligned to them when alignImages is set.
                matrix.DetectOrb(out keyPoints, features);
                using var equalized = PrepareFrame(matrix);
                maximum = equalized.Clone();
                minimum = equalized.Clone();
            }
            else
            {
                using var aligned = alignImages ? matrix.Align(keyPoints, features) : matrix.Clone();
                using var equalized = PrepareFrame(aligned);

                // The accumulator is both input and destination; this works because the merge
                // builds all three channels before writing dst.
                MergeMaximum(maximum, equalized, maximum);
                MergeMinimum(minimum!, equalized, minimum!);
            }

            token.ThrowIfCancellationRequested();
            progress?.Report(progression += 1d / frames.Count);
        }
        token.ThrowIfCancellationRequested();

        // With no frames there is nothing to merge, so null is returned and no preview images are
        // built.
        if (maximum is null || minimum is null)
            return null!;

        using Mat _0 = maximum, _1 = minimum;
        using var minimumBgr = minimum.CvtColor(ColorConversionCodes.Lab2BGR);
        using var maximumBgr = maximum.CvtColor(ColorConversionCodes.Lab2BGR);
        return new LedPreview(minimumBgr, maximumBgr, keyPoints, features);
    }

    public async Task<Mat> Align(Mat frame, LedPreview preview)
    {
        // A null preview, or a failed alignment, hands back the very frame passed in, so the
        // result may be the caller's own Mat.
        if (preview is null) return frame;

        return await Task.Run(() =>
        {
            try
            {
                return frame.Align(preview.KeyPoints, preview.Descriptors);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, nameof(Align));
                return frame;
            }
        }).ConfigureAwait(false);
    }

    public async Task<LightboardGrid> DetectLeds(LedDetectionRequest request, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(request);

        // Failures inside the work, cancellation included, are logged and give an empty grid
        // rather than an exception.
        return await Task.Run(() =>
        {
            try
            {
                return DetectLedsImpl(request, token);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, nameof(DetectLeds));
                return new LightboardGrid();
            }
        }, token).ConfigureAwait(false);
    }

    private static LightboardGrid DetectLedsImpl(LedDetectionRequest request, CancellationToken token)
    {
        var preview = request.Preview;
        // The preview stores BGR images, so they are converted back to 8-bit Lab for the colour
        // ranges and the L-channel difference.
        using var labMinimum = preview.Minimum.CvtColor(ColorConversionCodes.BGR2Lab);
        using var labMaximum = preview.Maximum.CvtColor(ColorConversionCodes.BGR2Lab);
        using var mask = DetectionImage(labMinimum, labMaximum, request.Region);
        // Cropping to the region makes the blob centres relative to the region's top-left corner.
        using var crop = Crop(mask, request.Region);
        token.ThrowIfCancellationRequested();

        return new LightboardGrid(Cluster(crop, token));
    }

    public Task DetectLedStates(LedStateDetectionRequest request)
    {
        // Exceptions are logged and swallowed, so lights handled before a failure keep their new
        // state and the rest keep their old one.
        return Task.Run(() =>
        {
            try
            {
                DetectLedStatesImpl(request);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, nameof(DetectLedStates));
            }
        });
    }

    /// <summary>
    /// Finds the lit blobs of a mask and returns one centre per group of nearby blobs.
    /// </summary>
    private static IEnumerable<Point2f> Cluster(Mat mask, CancellationToken token)
    {
        // Only outer contours are taken, so holes inside a lit blob do not produce extra centres.
        Cv2.FindContours(mask, out Point[][] contours, out _, RetrievalModes.External, ContourApproximationModes.ApproxSimple);
        var centers = new List<Point2f>();
        foreach (var contour in contours)
        {
            token.ThrowIfCancellationRequested();
            var moments = Cv2.Moments(contour);
            // A blob without area has no centre.
            if (moments.M00 <= 0) continue;
            // The centroid is M10/M00, M01/M00. For example, a 2x2 blob at x 10 to 11 and y 4 to 5
            // has its centre at (10.5, 4.5).
            centers.Add(new Point2f((float)(moments.M10 / moments.M00), (float)(moments.M01 / moments.M00)));
        }

        // Centres are grouped by the Cluster extension, with the mask width as its argument, and
        // each group's Average is returned.
        return centers.Cluster(mask.Width).Select(c => c.Average).ToList();
    }

    private void DetectLedStatesImpl(LedStateDetectionRequest request)
    {
        var preview = request.Preview;
        // The minimum image and the new image get the same blur, Lab conversion and crop, so their
        // pixels line up for the difference.
        using var minimum = ApplyFilter(preview.Minimum);
        using var image = ApplyFilter(request.Image);
        using var rg = RedGreen(image);
        using var ld = LumaChange();
        using Mat mask = rg.BitwiseOr(ld);

        var list = Cluster(mask, CancellationToken.None).ToList();
        foreach (var light in request.Lights)
        {
            var position = request.Grid.GetPosition(light.Kind, light.Index);
            if (position is not { } expected) continue;

            var on = false;
            foreach (var candidate in list)
            {
                // A candidate counts only within 2% of the mask width; for a 500-pixel-wide crop
                // that is 10 pixels.
                if (expected.DistanceTo(candidate) > 0.02 * mask.Width) continue;

                // A matched blob is removed so that two lights cannot claim it. The break right
                // after the removal also stops the list being enumerated after it has changed.
                list.Remove(candidate);
                on = true;
                break;
            }

            light.IsOn = on;
        }

        Mat ApplyFilter(Mat image)
        {
            using var a = image.GaussianBlur(new(11, 11), 1.5);
            using var b = a.CvtColor(ColorConversionCodes.BGR2Lab);
            return Crop(b, request.RegionOfInterest);
        }

        Mat LumaChange()
        {
            // Differences are taken on the L channel against the preview minimum. A fixed
            // threshold of 100 is used here, unlike the relative threshold in LumaDifference.
            using var delta = image - minimum;
            using Mat difference = delta.Abs();
            // Element size follows image height: a 600-row crop gives 6.
            var elementSize = minimum.Height / 100d;

            using var element = Cv2.GetStructuringElement(MorphShapes.Ellipse, new(elementSize, elementSize));
            using var channel = difference.ExtractChannel(0);
            using var threshold = channel.Threshold(100, 255, ThresholdTypes.Binary);
            // The opening removes small specks, and the longer closing then merges what remains
            // into solid blobs.
            using var open = threshold.MorphologyEx(MorphTypes.Open, element, iterations: 2);
            using var close = open.MorphologyEx(MorphTypes.Close, element, iterations: 4);

            return close.Clone();
        }
    }

    /// <summary>
    /// A null region returns a copy of the whole image. Otherwise the result is a view into the
    /// given image, clamped to its bounds.
    /// </summary>
    private static Mat Crop(Mat image, Rect? region)
    {
        if (region == null) return image.Clone();

        var rect = region.Value.ToOpenCvRect();
        // Each edge is clamped into the image, and the far edges are kept at or past the near ones
        // so width and height never go negative. For a 100x50 image and a rect at (-10, 10) sized
        // 50x100, the result is x 0 to 40 and y 10 to 50, a 40x40 crop.
        var xMin = rect.Left.Clamp(0, image.Width);
        var yMin = rect.Top.Clamp(0, image.Height);
        var xMax = rect.Right.Clamp(xMin, image.Width);
        var yMax = rect.Bottom.Clamp(yMin, image.Height);

        return new(image, new OpenCvSharp.Rect(xMin, yMin, xMax - xMin, yMax - yMin));
    }

    /// <summary>
    /// Maps L from 0 to 1 and signed a and b onto the 8-bit Lab encoding; ToCvScalar(0.70, 10, -10)
    /// gives (178.5, 138, 118).
    /// </summary>
    private static Scalar ToCvScalar(double L, double a, double b)
        => new(L * 255, a + 128, b + 128);

    private static Mat RedGreen(Mat image, Rect? region = null)
    {
        const int size = 3;

        // A small bilateral filter smooths colour noise while keeping blob edges, before the
        // colour ranges are tested.
        using var blur = image.BilateralFilter(size, 25 * 5, 25 * 5, BorderTypes.Reflect101);
        // Every colour range mask is OR-ed into one detector mask.
        using var detector = OpenCvMixins.BitwiseOr(DetectColors(blur));
        using var element = Cv2.GetStructuringElement(MorphShapes.Rect, new(size, size));
        using var open = detector.MorphologyEx(MorphTypes.Open, element, iterations: 1);

        // The region, when given, only sets the element size; with 600 rows the ellipse is 5.
        var splitRows = (region?.Height ?? image.Height) / 120d;
        using var splitElement = Cv2.GetStructuringElement(MorphShapes.Ellipse, new(splitRows, splitRows));

        using var split = open.MorphologyEx(MorphTypes.Close, splitElement, iterations: 2);
        return split.MorphologyEx(MorphTypes.Open, splitElement, iterations: 1);
    }

    private static Mat DetectionImage(Mat minimum, Mat maximum, Rect? region = null)
    {
        using var rg = RedGreen(maximum, region);
        using var ld = LumaDifference(minimum, maximum, region);

        return rg.BitwiseOr(ld);
    }

    private static Mat LumaDifference(Mat minimum, Mat maximum, Rect? region = null)
    {
        using Mat difference = maximum - minimum;
        using var abs = difference.GaussianBlur(new(11, 11), 1.5);
        using var channel = abs.ExtractChannel(0);
        // Without a region, the brightest difference is searched in the central half of the image:
        // for 800x600 that is (200, 150) sized 400x300.
        region ??= new(minimum.Width / 4, minimum.Height / 4, minimum.Width / 2, minimum.Height / 2);

        using var crop = Crop(channel, region);
        crop.MinMaxLoc(out double _, out double maxLuma);
        var elementSizeRows = (region?.Height ?? minimum.Height) / 100d;

        using var element = Cv2.GetStructuringElement(MorphShapes.Ellipse, new(elementSizeRows, elementSizeRows));
        // The threshold is 65% of that brightest value but applies to the whole channel, so a peak
        // of 200 keeps pixels above 130 everywhere.
        using var threshold = channel.Threshold(maxLuma * 0.65, 255, ThresholdTypes.Binary);
        using var open = threshold.MorphologyEx(MorphTypes.Open, element, iterations: 2);
        using var close = open.MorphologyEx(MorphTypes.Close, element, iterations: 4);

        return close.Clone();
    }

    /// <summary>
    /// Yields one InRange mask per bound pair. Each mask is disposed when the enumerator moves on
    /// or ends, so a consumer must finish with a mask before asking for the next.
    /// </summary>
    private static IEnumerable<Mat> DetectColors(Mat image)
    {
        var ranges = new (Scalar lowerBound, Scalar upperBound)[]
        {
            (ToCvScalar(0.70, 10, -10), ToCvScalar(1, 127, 10)),
            (ToCvScalar(0.97, -1, -5), ToCvScalar(1, 127, 5)),
            (ToCvScalar(0.97, -127, -5), ToCvScalar(1, 1, 5)),
            (ToCvScalar(0.60, -127, -15), ToCvScalar(1, -5, 10)),
            (ToCvScalar(0.80, -127, 15), ToCvScalar(1, -45, 40))
        };

        for (var i = 0; i < ranges.Length; i++)
        {
            var (lowerBound, upperBound) = ranges[i];
            Mat? mask = null;
            try
            {
                mask = image.InRange(lowerBound, upperBound);
                yield return mask;
            }
            finally
            {
                mask?.Dispose();
            }
        }
    }

    private static Mat PrepareFrame(Mat image)
    {
        // Every frame, the first included, goes through the same filter and Lab conversion, so the
        // accumulators and merged frames share one colour space.
        using var filtered = image.BilateralFilter(11, 25 * 5, 25 * 5, BorderTypes.Reflect101);
        return filtered.CvtColor(ColorConversionCodes.BGR2Lab);
    }

    static Mat UvDistance(Mat left, Mat right, int channel, Action<Mat, Mat, Mat> operation)
    {
        // The caller owns the returned Mat; the extracted channel copies are disposed here.
        var destination = new Mat();
        using var a = left.ExtractChannel(channel);
        using var b = right.ExtractChannel(channel);

        operation(a, b, destination);
        return destination;
    }

    static void LessSaturated(Mat left, Mat right, Mat destination)
    {
        // Saturation is measured as distance from 128, the neutral value of an 8-bit a or b
        // channel.
        using var leftDistance = (left - new Scalar(128)).Abs();
        using var rightDistance = (right - new Scalar(128)).Abs();
        using var mask = new Mat();

        Cv2.Compare(leftDistance, rightDistance, mask, CmpTypes.LE);
        // The destination starts as left, and pixels where right is closer to neutral are then
        // copied over from right. With values 120 and 150, the distances are 8 and 22, so 120 is
        // kept.
        left.CopyTo(destination);
        Cv2.Compare(leftDistance, rightDistance, mask, CmpTypes.GT);
        right.CopyTo(destination, mask);
    }

    static void MoreSaturated(Mat left, Mat right, Mat destination)
    {
        using var leftDistance = (left - new Scalar(128)).Abs();
        using var rightDistance = (right - new Scalar(128)).Abs();
        using var mask = new Mat();

        Cv2.Compare(leftDistance, rightDistance, mask, CmpTypes.GE);
        // The mirror of LessSaturated: with 120 and 150, right's distance of 22 is greater, so 150
        // is taken.
        left.CopyTo(destination);
        Cv2.Compare(leftDistance, rightDistance, mask, CmpTypes.LT);
        right.CopyTo(destination, mask);
    }

    private static void MergeMinimum(Mat left, Mat right, Mat dst)
    {
        // Lightness takes the per-pixel minimum while colour takes the less saturated value, so
        // lit LEDs drop out of the minimum image.
        using var yMin = UvDistance(left, right, 0, Cv2.Min);
        using var uMin = UvDistance(left, right, 1, LessSaturated);
        using var vMin = UvDistance(left, right, 2, LessSaturated);

        Cv2.Merge([yMin, uMin, vMin], dst);
    }
    private static void MergeMaximum(Mat left, Mat right, Mat dst)
    {
        // Lightness takes the per-pixel maximum and colour the more saturated value, so each LED
        // keeps its brightest, most coloured look across the frames.
        using var yMax = UvDistance(left, right, 0, Cv2.Max);
        using var uMax = UvDistance(left, right, 1, MoreSaturated);
        using var vMax = UvDistance(left, right, 2, MoreSaturated);

        Cv2.Merge([yMax, uMax, vMax], dst);
    }
}
