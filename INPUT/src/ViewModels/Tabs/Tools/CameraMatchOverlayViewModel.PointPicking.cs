/*
 * Handles the point-picking stages of a step-driven camera match between a base image and an
 * overlay image. Clicks land in CurrentOverlayImagePoints and CurrentBaseImagePoints.
 * CurrentPointsOnCollectionChanged reads CurrentStepIndex to turn them into distortion-line
 * points, base/overlay point pairs or a two-point measured line, then redraws the images. Changes
 * to the pair and line collections reset derived results such as the aligned image and the pixel
 * error, and re-query NextStep, whose CanNextStep sets the minimum input each step needs. Loading
 * an image swaps the stored original with Interlocked.Exchange, disposes the old one and displays
 * a clone.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Converters;
using INPUT.Imaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Views;
using INPUT.Views.Diagram;
using MahApps.Metro.Controls.Dialogs;
using OpenCvSharp;

namespace INPUT.ViewModels.Tabs.Tools
{
  public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
  {
    [RelayCommand]
    private void OnCancelNewMeasuredLine()
    {
      // The points are cleared before NewMeasuredLine is nulled. With zero points the collection
      // handler does not rebuild a measured line, so the pending line stays dropped.
      CurrentOverlayImagePoints.Clear();
      NewMeasuredLine = null;
      UpdateOverlayImage(CurrentStepIndex);
    }

    private bool CanCompleteLine()
    {
      // A distortion line needs at least four clicked points, so three points keep the command
      // disabled. The collection handler re-queries this on every point change in PickLines.
      return CurrentStepIndex == CameraMatchStep.PickLines && CurrentOverlayImagePoints.Count >= 4;
    }

    [RelayCommand(CanExecute = nameof(CanCompleteLine))]
    private void OnCompleteLine()
    {
      // ToList snapshots the points, so the following Clear does not empty the stored line. The
      // color comes from the line count before adding: the first line gets color 0.
      DistortionLines.Add(new(CurrentOverlayImagePoints.ToList(), GetLineColor(DistortionLines.Count)));
      CurrentOverlayImagePoints.Clear();
    }

    private void CurrentPointsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
      // The handler removes and clears points itself, so it unsubscribes from both collections to
      // avoid reacting to its own edits. The finally block re-subscribes even if a step throws.
      CurrentOverlayImagePoints.CollectionChanged -= CurrentPointsOnCollectionChanged;
      CurrentBaseImagePoints.CollectionChanged -= CurrentPointsOnCollectionChanged;

      try
      {
        switch (CurrentStepIndex)
        {
          case CameraMatchStep.PickLines:
            CompleteLineCommand.DispatchCanExecuteChanged(_Dispatcher);
            UpdateOverlayImage(CurrentStepIndex);
            break;

          case CameraMatchStep.PickPoints:
          case CameraMatchStep.PickMeasuredPoints:
            // Only the newest click on each image is kept, so base points [a, b] become [b]. A
            // pair is recorded only once both images hold one point, and then both lists are
            // emptied for the next pair.
            while (CurrentBaseImagePoints.Count > 1)
            {
              CurrentBaseImagePoints.RemoveAt(0);
            }

            while (CurrentOverlayImagePoints.Count > 1)
            {
              CurrentOverlayImagePoints.RemoveAt(0);
            }

            if (CurrentBaseImagePoints.Count == 1 && CurrentOverlayImagePoints.Count == 1)
            {
              var type = CurrentStepIndex;
              switch (type)
              {
                case CameraMatchStep.PickPoints:
                  PointPairs.Add(new(CurrentBaseImagePoints[0], CurrentOverlayImagePoints[0]));
                  break;

                case CameraMatchStep.PickMeasuredPoints:
                  MeasuredPointPairs.Add(new(CurrentBaseImagePoints[0], CurrentOverlayImagePoints[0]));
                  break;
              }

              CurrentBaseImagePoints.Clear();
              CurrentOverlayImagePoints.Clear();
            }

            UpdateOverlayImage(CurrentStepIndex);
            UpdateBaseImage();
            break;

          case CameraMatchStep.PickKnownLines:
            // Keeps the first two clicks and drops any later ones, so a third click cannot move
            // the endpoints. Two points form the pending measured line, colored by the number of
            // lines already stored.
            while (CurrentOverlayImagePoints.Count > 2)
            {
              CurrentOverlayImagePoints.RemoveAt(2);
            }

            if (CurrentOverlayImagePoints.Count == 2)
            {
              NewMeasuredLine = new(CurrentOverlayImagePoints[0], CurrentOverlayImagePoints[1], GetLineColor(MeasuredLines.Count));
            }

            UpdateOverlayImage(CurrentStepIndex);
            break;
        }
      }
      finally
      {
        CurrentOverlayImagePoints.CollectionChanged += CurrentPointsOnCollectionChanged;
        CurrentBaseImagePoints.CollectionChanged += CurrentPointsOnCollectionChanged;
      }
    }

    private void PointPairsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
      // A changed pair set invalidates results built from it, so the aligned image and pixel error
      // are dropped. NextStep, which needs four pairs in PickPoints, and ShowMarginOfError are
      // re-queried.
      AlignedImage = null;

      ClearMarginOfErrorData();
      NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
      ShowMarginOfErrorCommand.DispatchCanExecuteChanged(_Dispatcher);
    }
    private void MeasuredPointPairsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
      NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);

      // Any change to the measured pairs discards the stored pixel error.
      GlobalPixelsMaxError = null;
    }
    private void MeasuredLinesOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
      NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
    }


    private void SetOverlayImage(Mat? image)
    {
      if (image is null)
        return;

      // The normalized Mat becomes the stored original, while OverlayImage gets a separate clone.
      // Interlocked.Exchange stores the new original and returns the previous one in one step, and
      // that previous one is then disposed.
      var formattedImage = image.ToBgr();

      var previousImage = Interlocked.Exchange(ref _OriginalOverlayImage, formattedImage);
      previousImage?.Dispose();

      OverlayImage = formattedImage.Clone();
      ClearMarginOfErrorData();
    }

    public void ShowMessageImageOnlyDialogError()
    {
      _ = _DialogService.ShowMessageAsync(_StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_InvalidBaseImageType_Title),
                                          _StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_InvalidBaseImageType_Message));
    }

    [RelayCommand]
    private void OnLoadBaseImage()
    {
      var loaded = _DialogService.TryLoadImage(out var image, out var file);

      // The extension check runs before the loaded flag is read, so a non-image file shows the
      // error dialog even when loading succeeded.
      if (file?.Extension is { } extension && !extension.IsImageExtension())
      {
        ShowMessageImageOnlyDialogError();
        return;
      }

      if (loaded)
      {
        SetBaseImage(image);
      }
    }
    private void SetBaseImage(Mat? image)
    {
      if (image is null)
        return;

      var formattedImage = image.ToBgr();

      var previousImage = Interlocked.Exchange(ref _OriginalBaseImage, formattedImage);
      previousImage?.Dispose();
      BaseImage = formattedImage.Clone();
      // The default crop is inset by 5% on each side and spans 90% of each dimension. A 1000x800
      // image gives a crop at (50, 40) sized 900x720.
      CropRegion = new(formattedImage.Width * .05d, formattedImage.Height * .05, formattedImage.Width * .9, formattedImage.Height * .9);
      AlignedImage = null;
      ClearMarginOfErrorData();

      image.Dispose();
    }

    /// <summary>
    /// Going back is blocked while any progress object exists and at the first step.
    /// </summary>
    private bool CanPreviousStep() => ProcessingProgress is null && CurrentStepIndex > 0;

    [RelayCommand(CanExecute = nameof(CanPreviousStep))]
    private void PreviousStep() => CurrentStepIndex--;

    [RelayCommand(CanExecute = nameof(CanNextStep))]
    private Task NextStep() => SaveData();

    private bool IsOverlayImageLargerThanBase()
    {
      if (OverlayImage is not { } overlayImage || BaseImage is not { } baseImage)
        return false;

      // Both dimensions must be larger: an overlay that is wider but not taller returns false.
      if (overlayImage.Width > baseImage.Width && (overlayImage.Height > baseImage.Height))
        return true;

      return false;
    }

    private bool CanNextStep()
    {
      // A NaN progress value does not block advancing, while any other non-null progress does.
      if (ProcessingProgress is not null && !double.IsNaN(ProcessingProgress.Value))
        return false;

      // PickPoints and PickMeasuredPoints need at least four pairs, and PickKnownLines needs at
      // least one line. Steps not listed here cannot advance.
      return CurrentStepIndex switch
                   {
                       CameraMatchStep.LoadData          => BaseImage is not null && OverlayImage is not null,
                       CameraMatchStep.PickLines         => true,
                       CameraMatchStep.PickPoints        => PointPairs.Count >= 4,
                       CameraMatchStep.Crop              => true,
                       CameraMatchStep.ScannerAccuracy => ScannerAccuracy is not null,
                       CameraMatchStep.PickMeasuredPoints => MeasuredPointPairs.Count >= 4,
                       CameraMatchStep.PickKnownLines     => MeasuredLines.Any(),
                       _                                  => false,
                   };
    }

    /// <summary>
    /// Offered only in Crop, and only when Crop could advance.
    /// </summary>
    private bool CanShowMarginOfError() => CurrentStepIndex == CameraMatchStep.Crop && CanNextStep();

    [RelayCommand(CanExecute = nameof(CanShowMarginOfError))]
    private void OnShowMarginOfError()
    {
      // The margin-of-error view is the ScannerAccuracy step, and closing it returns to Crop.
      CurrentStepIndex = CameraMatchStep.ScannerAccuracy;
    }

    [RelayCommand]
    private void OnCloseMarginOfError()
    {
      CurrentStepIndex = CameraMatchStep.Crop;
    }

    /// <summary>
    /// Drops the computed pixel error; each measured line's margin of error is cleared with it.
    /// </summary>
    private void ClearMarginOfErrorData()
    {
      GlobalPixelsMaxError = null;
    }

    /// <summary>
    /// Base points are picked in the two pairing steps; overlay points in every picking step.
    /// </summary>
    private void UpdateVisualState()
    {
      CanPickBasePoints = CurrentStepIndex is CameraMatchStep.PickPoints or CameraMatchStep.PickMeasuredPoints;
      CanPickOverlayPoints = CurrentStepIndex is CameraMatchStep.PickLines or CameraMatchStep.PickPoints
        or CameraMatchStep.PickMeasuredPoints or CameraMatchStep.PickKnownLines;
    }

    private bool CanProcess()
    {
      return ProcessingProgress is null;
    }

    [RelayCommand]
    private void OnCancelProcess()
    {
      // This command declares no CanExecute, so it stays enabled whether or not processing is
      // running.
      _ProcessCancellationManager.Cancel();
    }
  }
}
