using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Norderio.Investigate.Player;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using INPUT.Common;
using INPUT.Common.Extensions;
using INPUT.Common.Telemetry;
using INPUT.Imaging;
using INPUT.ViewModels.Evidence;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using INPUT.Views.Mapping;
using Microsoft.Win32;
using OpenCvSharp;
using DataObject = System.Windows.DataObject;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress,
    IDiagramDataSource
{
    #region Update Images

    private void UpdateBaseImage()
    {
        // Only the two picking steps draw points on the base image. Every other step shows a clean
        // clone, or null if no base image is loaded.
        switch(CurrentStepIndex)
        {
            case CameraMatchStep.PickPoints:
                DrawBaseImagePoints(PointPairs);
                break;
            case CameraMatchStep.PickMeasuredPoints:
                DrawBaseImagePoints(MeasuredPointPairs);
                break;
            default:
                BaseImage = _OriginalBaseImage?.Clone();
                break;
        }
    }

    private void UpdateOverlayImage(CameraMatchStep step)
    {
        switch(step)
        {
            // Every redraw starts again from a clone of the original image. Committed lines are
            // drawn first, then the in-progress points in the current color.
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
                // In this step the points are drawn on the undistorted image, not on the overlay.
                if(_OriginalUndistortedImage is not null)
                {
                    var undistortedImage = _OriginalUndistortedImage.Clone();
                    // In-progress points are appended after the committed pairs, so their numbers
                    // continue the existing sequence.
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
                        // Measured lines are drawn with a thickness of 1.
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

    /// <summary>
    /// Both lists are filled in one pass, so index i in basePoints and index i in overlayPoints
    /// always come from the same pair. An empty input gives two empty lists.
    /// </summary>
    private static void GetPointLists(IEnumerable<PointPair> pointPairs, out IList<Point2d> basePoints,
        out IList<Point2d> overlayPoints)
    {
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

    /// <summary>
    /// The telemetry event is logged before the images are recomputed for the new step.
    /// </summary>
    private async void OnStepChanging(CameraMatchStep previousStep, CameraMatchStep newStep)
    {
        LogStepCompleteTelemetry(previousStep, newStep);

        await UpdateAlignedImage();
    }

    private void LogStepCompleteTelemetry(CameraMatchStep previousStep, CameraMatchStep newStep)
    {
        // Moving back to an earlier step logs nothing. Only forward moves from the listed steps
        // produce an event.
        if(previousStep > newStep)
        {
            return;
        }

        var eventName = previousStep switch
        {
            CameraMatchStep.LoadData => TM.Tools.CameraMatch.LoadData,
            CameraMatchStep.PickLines => TM.Tools.CameraMatch.PickLines,
            CameraMatchStep.PickPoints => TM.Tools.CameraMatch.PickPoints,
            CameraMatchStep.Crop => TM.Tools.CameraMatch.Crop,
            _ => null,
        };

        // Steps without a mapped event, such as the later picking steps, are not tracked.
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
        // Four or more measured pairs are needed before a projection is attempted, since a
        // homography needs at least four correspondences.
        if(MeasuredPointPairs.Count > 3)
        {
            GetPointLists(MeasuredPointPairs, out var measuredPoints, out var projectedPoints);
            // Start is paired with the Complete in the finally below. The startedProcessing flag
            // keeps the shared operation counter balanced, so Complete only runs when this path
            // called Start.
            Start();
            startedProcessing = true;

            // The projection works on a clone so that _OriginalOverlayImage stays unmodified for
            // later redraws.
            projectedOverlayImage = _OriginalOverlayImage?.Clone();

            projectedOverlayImage?.FindHomography(projectedPoints, measuredPoints);
        }
        else
        {
            projectedOverlayImage = _OriginalOverlayImage;
        }

        UpdateOverlayImage(CurrentStepIndex);

        // The overlay redrawn for the current step is kept by default. Once a projected image is
        // shown as the undistorted image, the overlay is cleared.
        overlayImage = OverlayImage;
        if(projectedOverlayImage is not null && CurrentStepIndex >= CameraMatchStep.PickMeasuredPoints)
        {
            var base64Image = projectedOverlayImage.ToBase64Jpg();
            try
            {
                await Messenger.Send(new CameraOverlayAnalysisMessage(base64Image));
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
            // Worked values: dimmed = 0.15, visibility = 1.25, strong = 1.5, veryStrong = 1.75,
            // opaque = 2, error = 5. The brightness scale passed below is 0.15 + 1.25 = 1.4.
            var dimmed = 1 - dimmedLimit;
            var visibility = 1 + visibilityLimit;
            var strong = 1 + strongLimit;
            var veryStrong = 1 + veryStrongLimit;
            var opaque = 2;
            var error = 1 + errorLimit;
            // The image is converted to BGRA here so that the transform below has an alpha channel
            // to write.
            projectedOverlayImage.ConvertScaleAbs(dimmed + visibility, 0);
            projectedOverlayImage.CvtColor(ColorConversionCodes.BGR2BGRA);
            // The derived coefficients are 1 + 0.25 / 0.5 = 1.5, 1 + 0.5 / 0.25 = 3 and 1 + 3 /
            // 0.25 = 13.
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

        CalculateGlobalMarginOfError();

        OverlayImage = overlayImage;
    }

    [RelayCommand]
    private async Task ShowOverlay()
    {
        try
        {
            await Messenger.Send(new NodeSelectedMessage(new OverlayMatchNode
            {
                BaseMedia = new CapturedImageFileMediaItem(BaseNode),
                OverlayMedia = new CapturedImageFileMediaItem(OverlayNode),
            }));
            // The overlay tab is selected only after the node selection has been sent.
            await Messenger.Send(new SelectTabMessage("EvidenceOverlayTab"));
        }
        catch(Exception e)
        {
            // The exception's own help link is preferred, and the support page is used only when
            // it has none.
            await Messenger.Send(new ErrorMessage(e.Message,
                e.HelpLink ?? @"http://docs.example/support/frm_scanoverlay.htm#FixTheError"));
        }
    }

    private async Task ProcessInput(FileInfo outputFile, Mat baseImage)
    {
        Start();

        try
        {
            var homographyMatrix = Match.HomographyMat;
            var method = HomographyMethods.RANSAC;
            JsonElement.Mutable matchConfiguration;
            // When a configuration was imported, a clone of it is used instead of rebuilding one
            // from the current lines and fit values.
            if(LastImportedMatchConfiguration is not null)
            {
                matchConfiguration = LastImportedMatchConfiguration.Value.Clone();
            }
            else
            {
                var distortionLinesArray = new JsonElement.Mutable[DistortionLines.Count];
                for(var i = 0; i < DistortionLines.Count; i++)
                {
                    var line = DistortionLines[i];
                    var pointsArray = new JsonElement.Mutable[line.Count];
                    for(var index = 0; index < line.Count; index++)
                    {
                        var point = line[index];
                        // Each slot is reset before EnsureMap, so every point starts as a fresh
                        // map.
                        pointsArray[index] = default;
                        var pointObject = pointsArray[index].EnsureMap();
                        pointObject.Set(nameof(Point.X), point.X);
                        pointObject.Set("Y", point.Y);
                    }

                    var lineObject = distortionLinesArray[i].EnsureMap();
                    lineObject.Set(nameof(CameraMatchLine.LineName), line.LineName);
                    lineObject.Set(nameof(CameraMatchLine.Color), line.Color);
                    lineObject.Set(nameof(CameraMatchLine.IsEnabled), line.IsEnabled);
                    lineObject.SetArrayIfNotEmpty(nameof(CameraMatchLine.SelectedDistortion),
                        line.SelectedDistortionValues.Select(value => value.Name));
                    lineObject.SetArrayIfNotEmpty(nameof(CameraMatchLine.SelectedIsoceles),
                        line.SelectedIsoceles.Select(value => value.ToString()));
                    lineObject.SetArrayIfNotEmpty(nameof(CameraMatchLine.SelectedParallel),
                        line.SelectedParallel.Select(value => value.ToString()));
                    lineObject.SetArrayIfNotEmpty(nameof(CameraMatchLine.SelectedOrthographic),
                        line.SelectedOrthographic.Select(value => value.ToString()));
                    lineObject.SetArrayIfNotEmpty(nameof(CameraMatchLine.Points), pointsArray);
                }

                var matchFields = Match.AllFields
                    .Select(i => Match.FieldDefinitions[i].JsonName)
                    .Zip(MatchFitValues, (name, value) => new KeyValuePair<string, double>(name, value));
                Span<KeyValuePair<string, double>> allFitValues =
                [
                    ..Match.FitValues.Zip(AutoHomographyMatchFitValues,
                        (fitValue, value) => new KeyValuePair<string, double>(fitValue.Key, value)),
                    ..Distort.FitValues,
                    ..matchFields
                ];
                var distortionLineObject = distortionLinesArray.EnsureList();
                matchConfiguration = default;
                var matchObject = matchConfiguration.EnsureMap();
                matchObject.Set(nameof(OpenCvSharp.HomographyMethods), method.ToString());
                matchObject.Set(nameof(OpenCvSharp.RotateFlags), OpenCvSharp.RotateFlags.Rotate0);
                // Each matrix row is written as a string with up to 13 decimal places per element.
                matchObject.Set(nameof(Matrix3x3.Make),
                    homographyMatrix.ToRows().Select(r => $"{r.P0:.#############}, {r.P1:.#############}, {r.P2:.#############}"));
                matchObject.Set(nameof(RoiColor), RoiColor);
                matchObject.Set(nameof(ManualHomographyMatrix), Match.ManualHomographyMat.ToArray());
                matchObject.Set(nameof(AutoHomographyMatrix), Match.AutoHomographyMat.ToArray());
                matchObject.Set(nameof(DistortionLines), distortionLineObject);
                foreach(var fitValue in allFitValues)
                {
                    matchObject.Set(fitValue.Key, fitValue.Value);
                }
            }

            var successMessage = new SuccessMessage("Successfully exported homography matrix",
                [new MediaUiReference(outputFile, "Homography Matrix JSON", "file.matrix.png", 32)]);
            await ProcessImages();
            await Messenger.Send(successMessage);
        }
        catch(Exception e)
        {
            await Messenger.Send(new ErrorMessage(string.Format("Could not create homography matrix:\n\n{0}", e.Message),
                @"http://docs.example/support/frm_scanoverlay.htm#FixTheError"));
        }

        // This runs after both the success path and the catch path, so every Start in this method
        // is matched.
        Complete();
        return;

        async Task ProcessImages()
        {
            var videoProperties = new VideoProperties(baseImage);

            // The media file is created with leaveOpen, so the stream is closed only by this using
            // declaration.
            await using var stream = outputFile.Create();
            var mediaFile = MediaFile.Create(stream, leaveOpen: true);

            var metadata = mediaFile.NewStream(MediaType.Data);
            metadata["SavedDate"] = DateTimeOffset.Now;
            await metadata.WritePackedAsync(LastImportedMatchConfiguration.GetValueOrDefault(),
                new WritePackedValueOptions(int.MaxValue));

            var fileInfo = new FileInfo(FilteredUndistortedImage.Pointer.ToString());

            var video = mediaFile.NewStream(Media.MediaType.Video);
            video["ImageFile"] = fileInfo.FullName;
            video["Profile"] = nameof(VideoStream.VideoProfile.Image);
            video["Width"] = videoProperties.ResolutionX;
            video["Height"] = videoProperties.ResolutionY;
            // The frame count is stored as a long. The whole video stream is a single image.
            video["NumFrames"] = (long)1;
            video["vprofile"] = 2;
            await video.WriteAsync((ReadOnlyMemory<byte>)fileInfo.GetContent());
        }
    }

    public Task OnKeyPress(KeyEventArgs e)
    {
        switch(e.Key)
        {
            // Return completes the current line only when the command allows it. Otherwise the key
            // is ignored.
            case Key.Return when CompleteLineCommand.CanExecute(null):
                CompleteLineCommand.Execute(null);
                break;
        }

        return Task.CompletedTask;
    }

    private static Scalar GetLineColor(int index)
    {
        // Indexes outside the palette get a random color, so such a color can differ on each call.
        if(index >= 0 && index < LineColors.Count)
        {
            return LineColors[index];
        }

        return Scalar.RandomColor();
    }

    private void Start()
    {
        // This counter supports nested operations. Any active operation sets the progress to NaN,
        // which marks it as indeterminate.
        if(Interlocked.Increment(ref _LoadOperations) > 0)
        {
            ProcessingProgress = double.NaN;
        }
    }

    private void Complete()
    {
        // Progress is only cleared (set to null) when the last outstanding operation completes.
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
        // The displayed image is cleared first, so a failed or empty load does not leave the
        // previous image on screen.
        BaseImage = null!;
        var newImage = await inputNode.GetImageData();
        // A null image, or one with zero or one row, is rejected, and the previous original is
        // kept.
        if(newImage is null or { Rows: 0 or 1 })
        {
            return;
        }

        _OriginalBaseImage = newImage;
        // Four-channel input is reduced to BGR, so the drawing and transforms later in the
        // pipeline always receive three channels.
        if(_OriginalBaseImage.Channels() == 4)
        {
            _OriginalBaseImage = _OriginalBaseImage.CvtColor(ColorConversionCodes.BGRA2BGR);
        }

        BaseImage = _OriginalBaseImage.Clone();
    }

    #endregion
}
