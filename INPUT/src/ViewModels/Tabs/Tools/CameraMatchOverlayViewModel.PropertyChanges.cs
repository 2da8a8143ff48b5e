/*
 * Reacts to changes in the view model's generated observable properties. It disposes each OpenCV
 * image before it is replaced, and re-runs undistortion when a lens parameter changes. It re-crops
 * when the crop region changes and refreshes command availability through the dispatcher. It also
 * recomputes every measured line's margin of error when the scanner accuracy or the pixel error
 * limit changes.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Imaging;
using INPUT.Models;
using INPUT.Views.Diagram;
using OpenCvSharp;
using Rect = System.Windows.Rect;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    /// <summary>
    /// Runs before the new value is stored, so the property still holds the old Mat, which is
    /// disposed here.
    /// </summary>
    partial void OnUndistortedImageChanging(
        Mat? value)
    {
        UndistortedImage?.Dispose();
    }

    partial void OnAlignedImageChanging(
        Mat? value)
    {
        AlignedImage?.Dispose();
    }

    partial void OnCroppedImageChanging(
        Mat? value)
    {
        CroppedImage?.Dispose();
    }


    partial void OnUserK1ValueChanged(
        double? value) =>
        UpdateUndistortedImageAsync();

    partial void OnUserK2ValueChanged(
        double? value) =>
        UpdateUndistortedImageAsync();

    partial void OnUserCenterXChanged(
        double? value) =>
        UpdateUndistortedImageAsync();

    partial void OnUserCenterYChanged(
        double? value) =>
        UpdateUndistortedImageAsync();


    private static Scalar CurrentLineColor { get; } =
        new Scalar(0, 255, 0, 255);

    /// <summary>
    /// Converted once from the predefined colours, using OpenCV's BGR channel order.
    /// </summary>
    private static IReadOnlyList<Scalar> LineColors { get; } =
        ColorGenerator.Predefined
            .Select(c =>
                Scalar.FromRgb(
                    c.R,
                    c.G,
                    c.B))
            .ToList();

    partial void OnProcessingProgressChanged(
        double? value)
    {
        ProcessCommand.DispatchCanExecuteChanged(_Dispatcher);
        NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
        PreviousStepCommand.DispatchCanExecuteChanged(_Dispatcher);
    }


    /// <summary>
    /// Pairs the new accuracy with the current pixel limit, the mirror of the handler below.
    /// </summary>
    partial void OnScannerAccuracyChanged(
        PhysicalSize value)
    {
        NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);

        foreach (var l in
            MeasuredLines)
        {
            l.CalculateMarginOfError(
                value,
                GlobalPixelsMaxError);
        }
    }


    /// <summary>
    /// Arguments evaluate left to right, so OnStepChanging gets the old step first and the field
    /// already holds the new step when it runs.
    /// </summary>
    partial void OnCurrentStepIndexChanging(
        CameraMatchStep value) =>
        OnStepChanging(
            _CurrentStepIndex,
            _CurrentStepIndex = value);

    partial void OnCurrentStepIndexChanged(
        CameraMatchStep value)
    {
        NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
        PreviousStepCommand.DispatchCanExecuteChanged(_Dispatcher);
        ShowMarginOfErrorCommand.DispatchCanExecuteChanged(_Dispatcher);
        UpdateVisualState();
    }


    partial void OnCropRegionChanged(
        Rect value) =>
        UpdateCroppedImage();


    partial void OnGlobalPixelsMaxErrorChanged(
        double? value)
    {
        foreach (var l in
            MeasuredLines)
        {
            l.CalculateMarginOfError(
                ScannerAccuracy,
                value);
        }
    }
}
