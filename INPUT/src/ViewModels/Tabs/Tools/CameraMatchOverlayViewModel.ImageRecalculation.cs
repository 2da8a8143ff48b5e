using CommunityToolkit.Mvvm.Input;
using INPUT.Models;
using MahApps.Metro.Controls.Dialogs;
using static INPUT.Properties.LocalizationKey;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Views.Diagram;
using OpenCvSharp;
using INPUT.Services.Media;
using INPUT.Views;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    /// <summary>
    /// Resets all match state after the user confirms.
    /// </summary>
    [RelayCommand]
    private async Task LoadNewFullSizeImageAsync()
    {
        // The reset is destructive, so it only runs after an explicit affirmative answer; closing
        // the dialog counts as a cancel.
        MessageDialogResult resetResult = await _DialogService.ShowMessageAsync(_StringLocalizer.GetString(Workflow_Dialog_Warning_Title_Text),
                                                                                _StringLocalizer.GetString(CameraMatchOverlay_ResetPrompt_Text), MessageDialogStyle.AffirmativeAndNegative,
                                                                                new MetroDialogSettings
                                                                                {
                                                                                    AffirmativeButtonText = _StringLocalizer.GetString(CameraMatchOverlay_ResetContinue_Text),
                                                                                    NegativeButtonText = _StringLocalizer.GetString(Cancel_Button_Text)
                                                                                });
        if (resetResult != MessageDialogResult.Affirmative)
        {
            return;
        }

        // Everything below is cleared so no earlier image, point or coefficient leaks into the
        // next match; the step index goes back to LoadData so the workflow restarts from the
        // beginning.
        _OriginalBaseImage = null;
        UserK1Value = null;
        UserK2Value = null;
        _OriginalOverlayImage = null;
        _OriginalUndistortedImage = null;
        CroppedImage = null;
        NewMeasuredLine = null;
        CurrentStepIndex = CameraMatchStep.LoadData;
        CurrentOverlayImagePoints.Clear();
        MeasuredPointPairs.Clear();
        MeasuredLines.Clear();
        CanPickOverlayPoints = false;
        ScannerAccuracy = null;
        OverlayImage = null;
        BaseImage = null;
        UndistortedImage = null;
        AlignedImage = null;
        UserCenterX = null;
        UserCenterY = null;
        CurrentBaseImagePoints.Clear();
        PointPairs.Clear();
        DistortionLines.Clear();
        CropRegion = default;
        GlobalPixelsMaxError = null;
        CanPickBasePoints = false;
        MeasuredK1Value = null;
        MeasuredK2Value = null;
    }

    /// <summary>
    /// Opens an <see cref="OverlayControlsWindow"/> with a new <see cref="OverlayWindowViewModel"/> for a file picked by the user.
    /// </summary>
    [RelayCommand]
    private async Task OpenWindowAsync()
    {
        // The pattern match returns early when the user cancels the file picker, so no window is
        // created without a file.
        if (_DialogService.GetFileFromUser(new DialogData(new[] { "JPG Files (*.jpg)|*.jpg" })) is not { } file)
        {
            return;
        }

        // The window view model gets this instance, so the overlay window works against the same
        // match state.
        OverlayWindowViewModel newWindowViewModel = new()
        {
            ImageCollection = MatCollection.FromFileList([file]),
        };
        OverlayControlsWindow newWindow = new()
        {
            DataContext = newWindowViewModel
        };
        newWindow.Show();
    }

    /// <summary>
    /// Applies the current base crop to the original base image.
    /// </summary>
    private async Task UpdateCroppedImage()
    {
        CroppedImage = await Task.Run(Crop);
    }


    /// <summary>
    /// Crops the untouched base image to <see cref="CropRegion"/> (full frame when the region is empty).
    /// </summary>
    /// <returns> A new cropped <see cref="Mat" />, or <see langword="null" /> when no base image is loaded. </returns>
    private Mat? Crop()
    {
        // The original is used only while it still exists and is neither disposed nor empty;
        // otherwise the result is null.
        if (_OriginalBaseImage is { IsDisposed: false } baseImage && !baseImage.Empty())
        {
            // The region is stored as doubles and rounded to whole pixels. For example, X = 10.6
            // and Width = 99.4 become 11 and 99. The non-empty branch builds a Mat over the region
            // of the original, while the empty branch returns a full clone.
            return CropRegion.IsEmpty
                ? baseImage.Clone()
                : new Mat(baseImage, new Rect((int)Math.Round(CropRegion.X),
                                              (int)Math.Round(CropRegion.Y),
                                              (int)Math.Round(CropRegion.Width),
                                              (int)Math.Round(CropRegion.Height)));
        }

        return null;
    }

    private async Task UpdateCroppedImageAndUpdateOverlayImageAsync()
    {
        // The crop must finish first because UpdateOverlayImage reads CroppedImage.
        await UpdateCroppedImage();
        UpdateOverlayImage(CurrentStepIndex);
    }

    /// <summary>
    /// Computes <see cref="AlignedImage" /> from the current point pairs when none exists yet, then refreshes the cropped image.
    /// Cancelled runs are ignored.
    /// </summary>
    private async Task UpdateOverlayImageAsync()
    {
        // An existing aligned image is kept as is; UpdateUndistortedImageAsync sets it to null to
        // force a new alignment.
        if (AlignedImage is not null)
        {
            return;
        }

        GetPointLists(PointPairs, out IList<Point2d> basePoints, out IList<Point2d> overlayPoints);
        // Asking for a new token lets a newer request cancel the one still running, so a stale
        // result is not assigned.
        CancellationToken token = _UpdateCombinedCancellationManager.GetNextToken();
        Start();
        try
        {
            Mat destination = await Task.Run(() =>
            {
                // Checking here skips the alignment entirely when a newer request already came in
                // before the task started.
                token.ThrowIfCancellationRequested();

                using var alignment = _ImageService.AlignImages(CroppedImage!, UndistortedImage!, basePoints, overlayPoints, token);
                return alignment.Result!;
            },
                                             token);
            if (token.IsCancellationRequested)
            {
                destination?.Dispose();
                return;
            }

            AlignedImage = destination;
            await UpdateCroppedImage();
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Complete pairs with Start on every path, including cancellation and errors.
            Complete();
        }
    }


    /// <summary>
    /// Recomputes the undistorted overlay, replaces (and disposes) the previous original undistorted image,
    /// shows a copy in <see cref="UndistortedImage" /> and clears <see cref="AlignedImage" />.
    /// Cancelled runs are ignored.
    /// </summary>
    private async Task UpdateUndistortedImageAsync()
    {
        // This uses its own cancellation manager, so distortion updates only cancel each other and
        // not alignment runs.
        CancellationToken token = _UpdateDistortionCancellationManager.GetNextToken();
        Start();
        try
        {
            Mat? undistorted = await _TaskRunner.RunAsync(() =>
                                                          {
                                                              token.ThrowIfCancellationRequested();
                                                              return UndistortOverlayForDisplay(_OriginalOverlayImage, out _);
                                                          },
                                                          token);
            if (token.IsCancellationRequested)
            {
                undistorted?.Dispose();
                return;
            }

            // The exchange swaps in the new original and disposes the previous one, so superseded
            // Mats are released.
            Interlocked.Exchange(ref _OriginalUndistortedImage, undistorted)?.Dispose();
            // The display gets a clone, so it never shares a Mat with the original kept for later
            // processing.
            UndistortedImage = undistorted?.Clone();
            // The old alignment was based on the previous undistorted image, so it is cleared to
            // be recomputed.
            AlignedImage = null;
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            Complete();
        }
    }

    /// <summary>
    /// Lens-corrects the overlay with the user's coefficients (else the measured ones) to the base
    /// image size; null when no overlay is loaded.
    /// </summary>
    private Mat? UndistortOverlayForDisplay(Mat? overlayImage, out OpenCvSharp.Rect boundingRect)
    {
        boundingRect = default;
        if (overlayImage is null)
        {
            return null;
        }

        using var correction = _ImageService.LensCorrection(overlayImage, BaseImage?.Size() ?? overlayImage.Size(),
            UserK1Value ?? MeasuredK1Value ?? 0, UserK2Value ?? MeasuredK2Value ?? 0, UserCenterX ?? 0.5, UserCenterY ?? 0.5);
        boundingRect = correction.BoundingRect;
        return correction.Result;
    }
}
