/*
 * Saves, previews and produces the results of a camera match between a base image and an overlay
 * image. Saving copies the current point pairs, distortion lines, crop region, distortion
 * coefficients and cloned images into a CameraMatchData and writes it to a path from a save
 * dialog. OnStepChanged refreshes the undistorted, aligned, base and overlay images to suit each
 * workflow step. ProcessCameraMatch aligns the overlay on the thread pool, runs lens correction
 * alongside it when needed, then combines the result with the base image inside the crop region.
 * Distortion coefficients use the user's value, then the measured value, then zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Models;
using INPUT.ViewModels.Dialogs;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using Telerik.Windows.Controls;
using CameraMatchData = INPUT.Models.CameraMatchData;
using Mat = OpenCvSharp.Mat;
using MeasuredLine = INPUT.Models.MeasuredLine;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    [ObservableProperty] private Mat? _UndistortedOverlay;
    [ObservableProperty] private Mat? _AlignedOverlay;
    [ObservableProperty] private Mat? _MatOverlay;
    /// <summary>
    /// Progress counters for processing; ProcessCameraMatch sets each to 1 when it combines an
    /// aligned overlay.
    /// </summary>
    [ObservableProperty] private int _TotalFiles;
    [ObservableProperty] private int _FilesDone;

    private async Task SaveCameraMatchResults()
    {
        var outputFile = await _DialogService.GetFileSavePath(new(CameraMatchFileExtension));

        if (outputFile != null)
        {
            // The images are cloned so the saved data holds its own copies; the data object is
            // disposed when this block ends, after the save has been awaited.
            using var cameraMatchData = new CameraMatchData
            {
              BaseImagePoints = [.. PointPairs.Select(x => x.BaseImagePoint)],
              OverlayImagePoints = [.. PointPairs.Select(x => x.OverlayImagePoint)],
              DistortionLines = [.. DistortionLines.Select(line => line.Points.ToArray())],
              CropRegion = CropRegion,
              MeasuredK1 = MeasuredK1Value,
              MeasuredK2 = MeasuredK2Value,
              UserK1 = UserK1Value,
              UserK2 = UserK2Value,
              UserCenterX = UserCenterX,
              UserCenterY = UserCenterY,
              ScannerAccuracy = ScannerAccuracy,
              GlobalPixelsMaxError = GlobalPixelsMaxError,
              BaseImageMeasuredPoints = [.. MeasuredPointPairs.Select(x => x.BaseImagePoint)],
              OverlayImageMeasuredPoints = [.. MeasuredPointPairs.Select(x => x.OverlayImagePoint)],
              MeasuredLines = [.. MeasuredLines.Select(x => x.ToModel())],
              BaseImage = _OriginalBaseImage?.Clone(),
              OverlayImage = _OriginalOverlayImage?.Clone()
            };

            await _DataManager.SaveCameraMatch(cameraMatchData, new(outputFile)).ConfigureAwait(false);
        }
    }

    private async Task ShowDistortionPreview()
    {
        if (_OriginalOverlayImage == null || BaseImage == null)
            return;

        // Each coefficient takes the user's value, then the measured one, then zero; for example,
        // no user K1 and a measured K1 of -0.12 gives -0.12.
        var distortionPreview = new DistortionPreviewViewModel(_OriginalOverlayImage, BaseImage.Size(), UserK1Value ?? MeasuredK1Value ?? 0, UserK2Value ?? MeasuredK2Value ?? 0, UserCenterX, UserCenterY, _ImageService, Messenger, _Dispatcher);

        if (await _DialogService.ShowDialog(distortionPreview))
        {
            UserK1Value = distortionPreview.K1;
            UserK2Value = distortionPreview.K2;
            // The preview's center is in pixels and is stored as a fraction of the overlay size:
            // CenterX 960 on a 1920-wide image gives 0.5.
            UserCenterX = (double)distortionPreview.CenterX / _OriginalOverlayImage.Width;
            UserCenterY = (double)distortionPreview.CenterY / _OriginalOverlayImage.Height;
        }
    }

    /// <summary>
    /// Clears any half-drawn measured line and logs telemetry for the step change, then prepares
    /// the images the new step shows.
    /// </summary>
    private async void OnStepChanged(CameraMatchStep previousStep, CameraMatchStep newStep)
    {
        NewMeasuredLine = null;

        LogStepCompleteTelemetry(previousStep, newStep);

        switch (newStep)
        {
            case CameraMatchStep.PickLines:
                UpdateOverlayImage(newStep);
                break;
            case CameraMatchStep.PickPoints:
                // The undistorted image is built only the first time it is needed, and is reused
                // after that.
                if (_OriginalUndistortedImage == null)
                    await UpdateUndistortedImageAsync();

                UpdateOverlayImage(newStep);
                break;
            case CameraMatchStep.Crop:
                // Start and Complete bracket the undistortion and alignment work done on entering
                // the crop step.
                Start();

                if (_OriginalUndistortedImage == null)
                    await UpdateUndistortedImageAsync();

                await UpdateAlignedImage();
                UpdateOverlayImage(newStep);
                Complete();
                break;
            case CameraMatchStep.Process:
            case CameraMatchStep.ScannerAccuracy:
                break;
            case CameraMatchStep.PickMeasuredPoints:
                UpdateBaseImage();
                UpdateOverlayImage(newStep);
                break;
            case CameraMatchStep.PickKnownLines:
                UpdateOverlayImage(newStep);
                await CalculateGlobalMarginOfError();
                break;
        }

        // The base image is refreshed both on entering and on leaving PickPoints.
        if (previousStep == CameraMatchStep.PickPoints || newStep == CameraMatchStep.PickPoints)
            UpdateBaseImage();
    }

    private async Task ProcessCameraMatch(FileInfo outputFile, Mat baseImage)
    {
        ArgumentNullException.ThrowIfNull(baseImage);

        //* Create a cancellation token to cancel all processing or return to review
        var token = _ProcessCancellationManager.GetNextToken();

        // The inputs are copied here, before the background work starts, so edits made in the UI
        // during processing do not change this run.
        var pointPairs = PointPairs.ToList();

        var k1 = UserK1Value ?? MeasuredK1Value ?? 0;
        var k2 = UserK2Value ?? MeasuredK2Value ?? 0;
        var cropRegion = CropRegion;

        var totalFiles = 0;
        var filesDone = 0;

        await Task.Run(async () =>
        {
            if (_OriginalOverlayImage != null)
            {
                GetPointLists(pointPairs, out var basePoints, out var overlayPoints);
                var alignedImageTask = Task.Run(() =>
                {
                    using var alignment = _ImageService.AlignImages(baseImage, _OriginalOverlayImage, basePoints, overlayPoints, token);
                    return alignment.Result;
                }, token);
                Task<Mat>? undistortionTask = null;

                // Lens correction runs only when at least one coefficient is non-zero; otherwise
                // UndistortedOverlay is left as it was.
                if (k1 != 0 || k2 != 0)
                {
                    undistortionTask = Task.Run(() =>
                    {
                        // A missing center defaults to 0.5, the middle of the image, expressed as
                        // a fraction of its size.
                        using var correction = _ImageService.LensCorrection(_OriginalOverlayImage, _OriginalOverlayImage.Size(), k1, k2, UserCenterX ?? 0.5, UserCenterY ?? 0.5, token);
                        return correction.Result!;
                    }, token);
                }

                if (undistortionTask != null)
                {
                    var undistortedImage = await undistortionTask.ConfigureAwait(false);

                    // Cancellation is checked before the undistorted result is published.
                    token.ThrowIfCancellationRequested();
                    UndistortedOverlay = undistortedImage;
                }

                // Alignment started before the undistortion await, so the two tasks ran at the
                // same time.
                var alignedImage = await alignedImageTask.ConfigureAwait(false);

                AlignedOverlay = alignedImage;
            }

            // Crop the image
            if (AlignedOverlay != null)
            {
                totalFiles = 1;
                TotalFiles = totalFiles;

                // The crop rectangle's double values are rounded with Math.Round's default to-even
                // rule, so 10.5 becomes 10 and 11.5 becomes 12.
                using var combined = _ImageService.CombineImages(baseImage, AlignedOverlay, new OpenCvSharp.Rect(
                    (int)Math.Round(cropRegion.X), (int)Math.Round(cropRegion.Y),
                    (int)Math.Round(cropRegion.Width), (int)Math.Round(cropRegion.Height)));
                MatOverlay = combined.Result;

                filesDone = 1;
                FilesDone = filesDone;
            }

            // This final check makes a cancelled run end as cancelled even after the combined
            // image has been set.
            token.ThrowIfCancellationRequested();
        }, token);
    }
}
