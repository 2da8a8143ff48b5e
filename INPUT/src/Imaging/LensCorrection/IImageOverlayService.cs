using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OpenCvSharp;

namespace INPUT.Imaging.LensCorrection
{
    public class CombineImageResult : ImageResult
    {
        public CombineImageResult(Mat result)
            : base(result) { }
    }

    public interface IImageOverlayService
    {
        /// <summary>
        /// Aligns two images using the specified calibration feature points and options.
        /// </summary>
        /// <param name="baseImage">Reference image.</param>
        /// <param name="overlayImage">Image to be warped/positioned onto the base.</param>
        /// <param name="baseImagePoints">Calibration points in base image coordinates.</param>
        /// <param name="overlayImagePoints">Calibration points in overlay image coordinates.</param>
        /// <param name="token">Cancellation token.</param>
        ImageAlignmentResult AlignImages(
            Mat baseImage,
            Mat overlayImage,
            System.Collections.Generic.ICollection<Point2d> baseImagePoints,
            System.Collections.Generic.ICollection<Point2d> overlayImagePoints,
            CancellationToken token,
            ImageAlignmentOptions flags = ImageAlignmentOptions.None);

        /// <summary>
        /// Combines two images by overlaying one on top of the other.
        /// </summary>
        CombineImageResult CombineImages(Mat baseImage, Mat overlayImage, Rect? crop);

        /// <summary>
        /// Calculates the distortion coefficients (k1, k2) from a set of lines
        /// for the given source and output image sizes.
        /// </summary>
        (double K1, double K2) CalculationDistortion(IReadOnlyList<IReadOnlyList<Point2d>> lines, Size sourceImageSize, Size outputImageSize,
            (double OpacityMin, double OpacityMax)? k1Range = null, CancellationToken token = default);

        /// <summary>
        /// Undistorts an image using the distortion coefficients (k1, k2).
        /// </summary>
        LensCorrectionResult LensCorrection(Mat image, Size outputSize, double k1 = 0d, double k2 = 0d, 
            double cx = 0.5, double cy = 0.5, CancellationToken? token = null);

        /// <summary>
        /// Calculates projected points for a set of distorted points based on the specified
        /// distortion coefficients (k1, k2) and source/target image dimensions.
        /// </summary>
        IList<Point2d> LensCorrectionPoints(IReadOnlyList<Point2d> points, Size sourceImageSize, Size targetImageSize, double k1, double k2);

        /// <summary>
        /// This default member maps the request's points and sizes into OpenCV types and passes the
        /// optional k1 range through unchanged.
        /// </summary>
        public Coefficients Calculate(LensDistortionRequest request, CancellationToken token)
        {
            // Each line's points are copied into new lists, so the request can't be changed
            // through the lists passed on.
            var (k1, k2) = CalculationDistortion(
                lines: request.Lines.Select(l => l.Points.Select(p => new Point2d(p.X, p.Y)).ToList()).ToList(),
                sourceImageSize: new Size(request.SourceSize.Width, request.SourceSize.Height),
                outputImageSize: new Size(request.TargetSize.Width, request.TargetSize.Height),
                k1Range: request.ConstrainK1,
                token: token);

            return new Coefficients(k1, k2);
        }
    }

    public class ImageAlignmentResult : ImageResult
    {
        public ImageAlignmentResult(Mat result, IList<Mat>? debugSteps)
            : base(result)
        {
            // A null list becomes an empty array, so readers and disposal never need a null check.
            DebugSteps = debugSteps ?? Array.Empty<Mat>();
        }

        public IList<Mat> DebugSteps { get; }

        protected override void Dispose(bool disposing)
        {
            // Each debug image is disposed before the base result, and any already disposed are
            // skipped so no Mat is disposed twice.
            foreach (var step in DebugSteps)
                if (!step.IsDisposed) step.Dispose();
            base.Dispose(disposing);
        }
    }
}
