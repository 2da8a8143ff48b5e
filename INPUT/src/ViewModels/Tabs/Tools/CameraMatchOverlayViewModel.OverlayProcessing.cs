/*
 * Loads camera overlay archives into an overlay window and prepares overlay images to match a base
 * image. Preparation runs lens correction with user or measured distortion coefficients, then
 * point-based alignment, then combining with the base image. OverlayProcessingContext carries the
 * shared settings for batch runs. Its ProcessFile reads each image, runs the full chain,
 * overwrites the file in place and reports percentage progress through a counter incremented with
 * Interlocked, so calls from several threads still count each file once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Services;
using INPUT.Extensions;
using INPUT.Models;
using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Lib.Extensions;
using INPUT.Properties;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using Mat = OpenCvSharp.Mat;
using Rect = OpenCvSharp.Rect;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Messages;
using INPUT.Views.Mapping.ProjectMap;


#pragma warning disable CA1416 // Disable Windows compatibility error

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    private async Task<OverlayWindowViewModel?> GetOverlayWindowViewModelAsync(FileInfo file)
    {
        try
        {
            // Saved data is only used for its first frame; when none exists, the window starts at
            // frame 1.
            ProcessedCameraOverlayData? existingData = await _DataManager.LoadOverlayData(file).ConfigureAwait(true);

            MatCollection overlayImages = MatCollection.FromArchive(file, Constants.MatArchive.Formats.JPG);

            int numImages = overlayImages.Count;

            OverlayWindowViewModel overlayWindowViewModel = new()
            {
                ImageCollection = overlayImages,
                StartFrame = existingData?.FirstFrame ?? 1,
            };

            return overlayWindowViewModel;
        }
        catch (InvalidDataException ex)
        {
            // Reached when loading raises InvalidDataException; the error is logged, the user sees
            // an "unable to run" dialog, and the caller receives null instead of a window model.
            string launchOverlayString = _StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_LaunchOverlay_Text);

            _Logger.LogError(ex, "{LaunchOverlay}", launchOverlayString);

            string message = _StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_ErrorDialog_FileIsInvalid_Message_Text);

            await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_ErrorDialog_UnableToRun_Title_Text), message).ConfigureAwait(false);

            return null;
        }
    }

    private Mat? GetProcessedOverlayImage(CancellationToken token)
    {
        Mat? originalOverlayImage = _OriginalOverlayImage;

        // Correction runs only when both images exist and both coefficients resolve; the
        // distortion center defaults to 0.5 on each axis when the user has not set one.
        if (originalOverlayImage is not null
            && _OriginalBaseImage is not null
            && TryResolveR1(out double k1)
            && TryResolveR2(out double k2))
        {
            using LensCorrectionResult lensCorrectionResult =
                _ImageService.LensCorrection(
                    overlayImage: originalOverlayImage,
                    baseImageSize: _OriginalBaseImage.Size(),
                    radialDistortionR1: k1,
                    radialDistortionR2: k2,
                    centerX: UserCenterX ?? 0.5,
                    centerY: UserCenterY ?? 0.5,
                    cancellationToken: token);

            // A failed correction falls through to the uncorrected fallback below.
            if (lensCorrectionResult.Success)
            {
                return lensCorrectionResult.Result;
            }
        }

        // Without correction, the original overlay is padded with alpha to the base image size;
        // null when either image is missing.
        return originalOverlayImage is null || _OriginalBaseImage is null ? null : originalOverlayImage.PadAlphaTo(_OriginalBaseImage.Size());

        bool TryResolveR1(out double k1)
        {
            // A user value takes precedence over a measured one, e.g. user null and measured 0.02
            // gives k1 = 0.02 and true; if both are null, k1 is 0 and false, so correction is
            // skipped.
            k1 = UserK1Value ?? (MeasuredK1Value is not null ? MeasuredK1Value.Value : 0);

            return UserK1Value is not null || MeasuredK1Value is not null;
        }

        bool TryResolveR2(out double k2)
        {
            k2 = UserK2Value ?? (MeasuredK2Value is not null ? MeasuredK2Value.Value : 0);

            return UserK2Value is not null || MeasuredK2Value is not null;
        }
    }

    /// <summary>
    /// Aligns the stored undistorted image rather than a freshly corrected one; if alignment fails,
    /// a clone of that image is returned, so the caller always gets a separate Mat while both
    /// images exist.
    /// </summary>
    private Mat? GetAlignedOverlayImage(IList<Point2d> basePoints, IList<Point2d> overlayPoints, CancellationToken token)
    {
        if (_OriginalBaseImage is not null && _OriginalUndistortedImage is not null)
        {
            using ImageAlignmentResult alignmentResult = _ImageService.AlignImages(
                _OriginalBaseImage,
                _OriginalUndistortedImage,
                basePoints,
                overlayPoints,
                token,
                ImageAlignmentOptions.None);

            return alignmentResult.Success ? alignmentResult.Result : _OriginalUndistortedImage.Clone();
        }

        return null;
    }

    private sealed partial class OverlayProcessingContext
    {
        public int totalFiles;
        public CancellationToken token;
        public CameraMatchOverlayViewModel viewModel = null!;
        public FileInfo outputFile = null!;
        /// <summary>
        /// Shared completion count, changed only through Interlocked.Increment.
        /// </summary>
        public int filesDone;
        public Mat baseImage = null!;
        public double k1;
        public double k2;
        public List<PointPair> pointPairs = null!;
        /// <summary>
        /// An empty rectangle means the combined image is not cropped.
        /// </summary>
        public System.Windows.Rect cropRegion;

        public void ProcessFile(FileInfo file)
        {
            try
            {
                using Mat sourceOverlay = Cv2.ImRead(file.FullName, ImreadModes.Color);

                using Mat? outputOverlay = GetShiftedOverlayImage(sourceOverlay, false);

                // When any step fails, the file on disk is left unchanged.
                if (outputOverlay is not null)
                {
                    Cv2.ImWrite(file.FullName, outputOverlay);
                }
            }
            finally
            {
                // Runs in finally, so failed or throwing files still advance progress; e.g. 3 of 8
                // done gives 37.5.
                viewModel.ProcessingProgress = (double)Interlocked.Increment(ref filesDone) / totalFiles * 100;
            }
        }

        /// <summary>
        /// Each call creates a new randomly named subdirectory under the temp directory.
        /// </summary>
        public DirectoryInfo InitializeWorkingDirectory() =>
            new DirectoryInfo(viewModel._TempFileManager.GetTempDirectory()).NewRandomDirectory();

        public Mat? GetShiftedOverlayImage(Mat overlayImage, bool includeDebugImages)
        {
            // Debug steps go to a fixed "Debug" folder, so a later run overwrites files with the
            // same step numbers.
            string debugDirectoryPath = Path.Combine(viewModel._TempFileManager.GetTempDirectory(), "Debug");

            using LensCorrectionResult lensCorrectionResult = viewModel._ImageService.LensCorrection(
                overlayImage,
                baseImage.Size(),
                k1,
                k2,
                viewModel.UserCenterX ?? 0.5,
                viewModel.UserCenterY ?? 0.5,
                token);

            // Null signals failure to ProcessFile, which then skips writing.
            if (!lensCorrectionResult.Success)
            {
                return null;
            }

            // Splits the point pairs into matching base and overlay point lists for alignment.
            GetPointLists(pointPairs, out IList<Point2d> basePoints, out IList<Point2d> overlayPoints);

            using ImageAlignmentResult alignmentResult = viewModel._ImageService.AlignImages(
                baseImage,
                lensCorrectionResult.Result,
                basePoints,
                overlayPoints,
                token,
                includeDebugImages ? ImageAlignmentOptions.IncludeDebugSteps : ImageAlignmentOptions.None);

            // Debug images are written before the success check, so steps of a failed alignment
            // can still be inspected, saved as 1.png, 2.png and so on.
            if (includeDebugImages && alignmentResult.DebugSteps is not null)
            {
                int stepNumber = 1;

                DirectoryInfo debugDirectory = Directory.CreateDirectory(debugDirectoryPath);

                foreach (Mat debugStep in alignmentResult.DebugSteps)
                {
                    string debugStepFilePath = Path.Combine(debugDirectory.FullName, $"{stepNumber++}.png");

                    debugStep.ImWrite(debugStepFilePath);
                }
            }

            if (!alignmentResult.Success)
            {
                return null;
            }

            // Converts the WPF crop rectangle to an OpenCV one, or passes null for no crop.
            Rect? cropRect = cropRegion.IsEmpty ? null : cropRegion.ToOpenCvRect();

            using CombineImageResult combineResult = viewModel._ImageService.CombineImages(baseImage, alignmentResult.Result, cropRect);

            // Null when combining fails, mirroring the earlier failure returns.
            return combineResult.Success ? combineResult.Result : null;
        }
    }
}
#pragma warning restore CA1416 // Enable Windows compatibility error
