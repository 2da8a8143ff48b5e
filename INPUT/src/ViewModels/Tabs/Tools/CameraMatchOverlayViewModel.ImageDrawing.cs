/*
 * Redraws the camera-match base, overlay and undistorted images for the current step, and reruns
 * the alignment whenever the step or the distortion lines change. Each redraw starts from a clone
 * of a kept original image, so picked points and lines go onto a fresh copy and never pile up.
 * UpdateAlignedImage is the main path: it refreshes the base image, builds a projected overlay
 * once four or more measured pairs exist, redraws the overlay, and from the measured-points step
 * on sends the projected image out and writes a tinted copy to UndistortedImage. Start and
 * Complete share a counter that drives ProcessingProgress around that work.
 */
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Norderio.Investigate.Player;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using INPUT.Common;
using INPUT.Common.Extensions;
using INPUT.Common.Telemetry;
using INPUT.Imaging;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Evidence;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using INPUT.Views.Mapping;
using Microsoft.Win32;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;
using DataObject = System.Windows.DataObject;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress,
    IDiagramDataSource
{
    #region Update Images

    private void UpdateBaseImage()
    {
        // Only the two point-picking steps draw on the base image; every other step shows a plain
        // clone of the original, or null when none is loaded.
        switch(CurrentStepIndex)
        {
            case CameraMatchStep.PickPoints:
                ApplyLines(PointPairs);
                break;
            case CameraMatchStep.PickMeasuredPoints:
                ApplyLines(MeasuredPointPairs);
                break;
            default:
                BaseImage = _OriginalBaseImage?.Clone();
                break;
        }
    }

    private void UpdateOverlayImage(CameraMatchStep step)
    {
        // If the source image for a step is null, the displayed image is left unchanged rather
        // than cleared.
        switch(step)
        {
            case CameraMatchStep.PickLines:
                if(_OriginalOverlayImage is not null)
                {
                    var overlayImage = _OriginalOverlayImage.Clone();
                    foreach(var line in DistortionLines)
                    {
                        overlayImage.DrawPoints(line, line.Color);
                    }
                    overlayImage.DrawPoints(CurrentOverlayImagePoints, CurrentLineColor);
                    OverlayImage = overlayImage;
                }
                break;
            case CameraMatchStep.PickPoints:
                if(_OriginalUndistortedImage is not null)
                {
                    var undistortedImage = _OriginalUndistortedImage.Clone();
                    // Committed pairs come first and in-progress points follow, so the numbering
                    // continues from the last committed pair.
                    undistortedImage.DrawNumberedPoints(
                        [..PointPairs.Select(pair => pair.OverlayImagePoint), ..CurrentOverlayImagePoints],
                        CurrentLineColor);
                    UndistortedImage = undistortedImage;
                }
                break;
            case CameraMatchStep.PickMeasuredPoints:
                if(_OriginalOverlayImage is not null)
                {
                    var overlayImage = _OriginalOverlayImage.Clone();
                    overlayImage.DrawNumberedPoints(
                        [..MeasuredPointPairs.Select(pair => pair.OverlayImagePoint), ..CurrentOverlayImagePoints],
                        CurrentLineColor);
                    OverlayImage = overlayImage;
                }
                break;
            case CameraMatchStep.PickKnownLines:
                if(_OriginalOverlayImage is not null)
                {
                    var overlayImage = _OriginalOverlayImage.Clone();
                    foreach(var line in MeasuredLines)
                    {
                        overlayImage.DrawLine(line.Start, line.End, line.Color, 1);
                    }
                    overlayImage.DrawPoints(CurrentOverlayImagePoints, CurrentLineColor);
                    OverlayImage = overlayImage;
                }
                break;
            default:
                if(_OriginalOverlayImage is not null)
                {
                    OverlayImage = _OriginalOverlayImage.Clone();
                }
                break;
        }
    }

    private static void GetPointLists(IEnumerable<PointPair> pointPairs, out IList<Point2d> basePoints,
        out IList<Point2d> overlayPoints)
    {
        // Both lists are filled in the same order, so index i in one matches index i in the other.
        basePoints = [];
        overlayPoints = [];
        foreach(var pair in pointPairs)
        {
            basePoints.Add(new Point2d(pair.BaseImagePoint.X, pair.BaseImagePoint.Y));
            overlayPoints.Add(new Point2d(pair.OverlayImagePoint.X, pair.OverlayImagePoint.Y));
        }
    }

    #endregion

    #region Update Data

    private async void OnDistortionLinesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        await UpdateAlignedImage();
    }

    private async void OnStepChanging(CameraMatchStep previousStep, CameraMatchStep newStep)
    {
        LogStepCompleteTelemetry(previousStep, newStep);

        await UpdateAlignedImage();
    }

    private void LogStepCompleteTelemetry(CameraMatchStep previousStep, CameraMatchStep newStep)
    {
        // Moving back a step logs nothing, but re-entering the same step still logs it.
        if(previousStep > newStep)
        {
            return;
        }

        // Only four steps have an event; any other previous step maps to null and is skipped.
        var eventName = previousStep switch
        {
            CameraMatchStep.LoadData => TelemetryEvents.CameraMatchLoadData,
            CameraMatchStep.PickLines => TelemetryEvents.CameraMatchPickLines,
            CameraMatchStep.PickPoints => TelemetryEvents.CameraMatchPickPoints,
            CameraMatchStep.Crop => TelemetryEvents.CameraMatchCrop,
            _ => null,
        };

        if(eventName is not null)
        {
            _Telemetry.TrackEvent(eventName);
        }
    }

    #endregion

    #region Delegate Methods

    private async Task UpdateAlignedImage()
    {
        UpdateBaseImage();
        Mat? overlayImage, projectedOverlayImage;
        var startedProcessing = false;
        // More than three pairs means at least four correspondences, the minimum a homography
        // needs.
        if(MeasuredPointPairs.Count > 3)
        {
            GetPointLists(MeasuredPointPairs, out var measuredPoints, out var projectedPoints);
            Start();
            startedProcessing = true;

            projectedOverlayImage = _OriginalOverlayImage?.Clone();

            // The clone gets the projected points as the first list and the measured points as the
            // second.
            projectedOverlayImage?.FindHomography(projectedPoints, measuredPoints);
        }
        else
        {
            // With fewer pairs the original itself is used, which is why it must not be disposed
            // further down.
            projectedOverlayImage = _OriginalOverlayImage;
        }

        UpdateOverlayImage(CurrentStepIndex);

        overlayImage = OverlayImage;
        // Before the measured-points step, the overlay that UpdateOverlayImage drew is shown again
        // at the end. From that step on, OverlayImage ends up null and the result goes to
        // UndistortedImage instead.
        if(projectedOverlayImage is not null && CurrentStepIndex >= CameraMatchStep.PickMeasuredPoints)
        {
            var base64Image = projectedOverlayImage.ToBase64Jpg();
            try
            {
                // The finally block releases the Start count even if sending or awaiting the
                // message throws.
                await Messenger.Send(new CameraOverlayAnalysisMessage(base64Image)).WaitAsync();
            }
            finally
            {
                if(startedProcessing)
                {
                    Complete();
                }
            }

            overlayImage = null;
            const double dimmedLimit = 0.85;
            const double visibilityLimit = 0.25;
            const double strongLimit = 0.5;
            const double veryStrongLimit = 0.75;
            const double errorLimit = 4;
            // With these limits: dimmed 0.15, visibility 1.25, strong 1.5, veryStrong 1.75, opaque
            // 2, error 5.
            var dimmed = 1 - dimmedLimit;
            var visibility = 1 + visibilityLimit;
            var strong = 1 + strongLimit;
            var veryStrong = 1 + veryStrongLimit;
            var opaque = 2;
            var error = 1 + errorLimit;
            // The image is scaled and converted to BGRA here so that the transform below has an
            // alpha channel to write. The projected clone is released once scaled; the original
            // overlay is left as it is.
            using var scaledImage = projectedOverlayImage.ConvertScaleAbs(dimmed + visibility, 0);
            // Only the clone made for the homography is disposed; the shared original stays alive.
            if(!ReferenceEquals(projectedOverlayImage, _OriginalOverlayImage))
            {
                projectedOverlayImage.Dispose();
            }
            projectedOverlayImage = scaledImage.CvtColor(ColorConversionCodes.BGR2BGRA);
            // Traced with the values above, the non-trivial coefficients are 1 + 0.25/0.5 = 1.5, 1
            // + 0.5/0.25 = 3, and 1 + 3/0.25 = 13.
            Cv2.Transform(projectedOverlayImage, projectedOverlayImage, InputArray.Create(new double[]
            {
                1, 0, 0, 0,
                0,
                1 + ((strong - visibility) / (veryStrongLimit - visibilityLimit)),
                1 + ((opaque - strong) / (strongLimit - visibilityLimit)),
                1 + ((error - opaque) / (veryStrongLimit - strongLimit)),
                0, 0, 0, 0, 0,
                1,
            }));
            UndistortedImage = projectedOverlayImage;
        }
        else if(startedProcessing)
        {
            // Before the measured-points step, or without an overlay, the Start above is still
            // paired with a Complete.
            Complete();
        }

        CalculateGlobalMarginOfError();

        OverlayImage = overlayImage;
    }

    public Task OnKeyPress(KeyEventArgs e)
    {
        switch(e.Key)
        {
            // Return runs CompleteLineCommand only when it can execute; other keys do nothing. The
            // method always returns an already finished task.
            case Key.Return when CompleteLineCommand.CanExecute(null):
                CompleteLineCommand.Execute(null);
                break;
        }

        return Task.CompletedTask;
    }

    private static Scalar GetLineColor(int index)
    {
        // An index outside the palette, such as -1 or LineColors.Count, gets a random colour, so
        // repeated calls can return different colours.
        if(index >= 0 && index < LineColors.Count)
        {
            return LineColors[index];
        }

        return Scalar.RandomColor();
    }

    private void Start()
    {
        // The counter is changed with Interlocked, so overlapping updates share one count.
        // ProcessingProgress stays NaN while any operation is open.
        if(Interlocked.Increment(ref _LoadOperations) > 0)
        {
            ProcessingProgress = double.NaN;
        }
    }

    private void Complete()
    {
        // Progress is cleared only when the last open operation completes, so every Start needs
        // exactly one Complete.
        if(Interlocked.Decrement(ref _LoadOperations) <= 0)
        {
            ProcessingProgress = null;
        }
    }

    #endregion

    private async Task CalculateGlobalMarginOfError()
    {
    }

    #region Load Data from Node

    public async Task LoadBaseImageFromNode(BaseFileInputNode inputNode)
    {
        // The displayed image is cleared first, so a rejected preview leaves it null while
        // _OriginalBaseImage keeps its previous value.
        BaseImage = null!;
        var newImage = (await _BitmapService.GetPreviewForNode(inputNode))?.ToMat();
        // A missing preview, or one with zero or one rows, is ignored.
        if(newImage is null or { Rows: 0 or 1 })
        {
            return;
        }

        _OriginalBaseImage = newImage;
        // A four-channel preview is reduced to BGR so the base image always has three channels.
        if(_OriginalBaseImage.Channels() == 4)
        {
            _OriginalBaseImage = _OriginalBaseImage.CvtColor(ColorConversionCodes.BGRA2BGR);
        }

        // The display gets a clone so drawing on it never touches the kept original.
        BaseImage = _OriginalBaseImage.Clone();
    }

    #endregion
}
