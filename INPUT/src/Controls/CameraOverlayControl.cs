/*
 * A templated WPF content control for a multi-step camera-matching workflow that shows a base
 * image and an overlay image, and exposes images, picked points, a crop rectangle and overlay
 * opacity as dependency properties for its template to bind. It keeps the template's visual state
 * in step with CurrentStep, with one named state for each handled enum value. While IsProcessing
 * is true it skips these state changes and catches up once processing ends. When the template is
 * applied, it looks up two named parts, turns on dropping for them, and re-raises their Drop
 * events as OverlayImageDrop and BaseImageDrop, so hosts can react to dropped files without
 * knowing the template.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using INPUT.ViewModels.Tabs.Tools;

namespace INPUT.Controls;

/// <summary>
/// The state attributes tell template authors which state names UpdateVisualStates may request. The
/// part attributes name the two drop targets; if the template lacks either part, that part gets no
/// drop handling.
/// </summary>
[TemplateVisualState(Name = VisualStateLoadData)]
[TemplateVisualState(Name = VisualStatePickLines)]
[TemplateVisualState(Name = VisualStatePickPoints)]
[TemplateVisualState(Name = VisualStateCrop)]
[TemplateVisualState(Name = VisualStateProcess)]
[TemplateVisualState(Name = VisualStateScannerAccuracy)]
[TemplateVisualState(Name = VisualStatePickMeasuredPoints)]
[TemplateVisualState(Name = VisualStatePickKnownLines)]
[TemplatePart(Name = TemplateOverlayPartName, Type = typeof(FrameworkElement))]
[TemplatePart(Name = TemplateBasePartName, Type = typeof(FrameworkElement))]
public class CameraOverlayControl : ContentControl
{
    /// <summary>
    /// Each name must match a VisualState x:Name in the control template; if the template lacks the
    /// state, VisualStateManager.GoToState returns false and the current state stays.
    /// </summary>
    public const string VisualStateLoadData = "LoadData";
    public const string VisualStatePickLines = "PickLines";
    public const string VisualStatePickPoints = "PickPoints";
    public const string VisualStateCrop = "Crop";
    public const string VisualStateProcess = "Process";
    public const string VisualStateScannerAccuracy = "ScannerAccuracy";
    public const string VisualStatePickMeasuredPoints = "PickMeasuredPoints";
    public const string VisualStatePickKnownLines = "PickKnownLines";

    /// <summary>
    /// Looked up by name in OnApplyTemplate and only used if it is a FrameworkElement; it becomes
    /// the drop target behind OverlayImageDrop.
    /// </summary>
    public const string TemplateOverlayPartName = "PART_OverlayImage";

    public const string TemplateBasePartName = "PART_BaseImage";

    /// <summary>
    /// The step starts at LoadData. The callback runs only when the value actually changes, so
    /// assigning the same step again does not re-run state selection.
    /// </summary>
    public static readonly DependencyProperty CurrentStepProperty = DependencyProperty.Register(
        nameof(CurrentStep),
        typeof(CameraMatchStep),
        typeof(CameraOverlayControl),
        new PropertyMetadata(CameraMatchStep.LoadData, OnCurrentStepChanged));

    public static readonly DependencyProperty BaseImageProperty = DependencyProperty.Register(
        nameof(BaseImage),
        typeof(ImageSource),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(ImageSource)));

    public static readonly DependencyProperty OverlayImageProperty = DependencyProperty.Register(
        nameof(OverlayImage),
        typeof(ImageSource),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(ImageSource)));

    public static readonly DependencyProperty UndistortedOverlayImageProperty = DependencyProperty.Register(
        nameof(UndistortedOverlayImage),
        typeof(ImageSource),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(ImageSource)));

    public static readonly DependencyProperty AlignedImageProperty = DependencyProperty.Register(
        nameof(AlignedImage),
        typeof(ImageSource),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(ImageSource)));

    public static readonly DependencyProperty CroppedOverlayImageProperty = DependencyProperty.Register(
        nameof(CroppedOverlayImage),
        typeof(ImageSource),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(ImageSource)));

    public static readonly DependencyProperty BaseImageHeaderProperty = DependencyProperty.Register(
        nameof(BaseImageHeader),
        typeof(object),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(object)));

    public static readonly DependencyProperty OverlayImageHeaderProperty = DependencyProperty.Register(
        nameof(OverlayImageHeader),
        typeof(object),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(object)));

    /// <summary>
    /// Assigning a new list raises a property change, but items added to the same list reach the
    /// template only if the list itself reports collection changes.
    /// </summary>
    public static readonly DependencyProperty BaseImagePointsProperty = DependencyProperty.Register(
        nameof(BaseImagePoints),
        typeof(IList<Point>),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(IList<Point>)));

    public static readonly DependencyProperty OverlayImagePointsProperty = DependencyProperty.Register(
        nameof(OverlayImagePoints),
        typeof(IList<Point>),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(IList<Point>)));

    public static readonly DependencyProperty CanPickBasePointsProperty = DependencyProperty.Register(
        nameof(CanPickBasePoints),
        typeof(bool),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(bool)));

    public static readonly DependencyProperty CanPickOverlayPointsProperty = DependencyProperty.Register(
        nameof(CanPickOverlayPoints),
        typeof(bool),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(bool)));

    /// <summary>
    /// Binds two-way by default, so changes made to the rectangle inside the template flow back to
    /// a bound source without Mode=TwoWay in XAML.
    /// </summary>
    public static readonly DependencyProperty CropRegionProperty = DependencyProperty.Register(
        nameof(CropRegion),
        typeof(Rect),
        typeof(CameraOverlayControl),
        new FrameworkPropertyMetadata(default(Rect), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty IsCropVisibleProperty = DependencyProperty.Register(
        nameof(IsCropVisible),
        typeof(bool),
        typeof(CameraOverlayControl),
        new PropertyMetadata(default(bool)));

    public static readonly DependencyProperty OverlayOpacityProperty = DependencyProperty.Register(
        nameof(OverlayOpacity),
        typeof(double),
        typeof(CameraOverlayControl),
        new PropertyMetadata(1.0));

    /// <summary>
    /// Only the switch back to false triggers a visual-state update; see OnIsProcessingChanged.
    /// </summary>
    public static readonly DependencyProperty IsProcessingProperty = DependencyProperty.Register(
        nameof(IsProcessing),
        typeof(bool),
        typeof(CameraOverlayControl),
        new PropertyMetadata(false, OnIsProcessingChanged));

    /// <summary>
    /// Raised with this control as sender and the original DragEventArgs, so handlers can read
    /// e.Data and set e.Handled.
    /// </summary>
    public event DragEventHandler? OverlayImageDrop;

    public event DragEventHandler? BaseImageDrop;

    static CameraOverlayControl()
    {
        // Makes WPF look up the default style keyed by this type in theme resources; without it
        // the control would get ContentControl's look, and none of the named parts or states would
        // exist.
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(CameraOverlayControl),
            new FrameworkPropertyMetadata(typeof(CameraOverlayControl)));
    }

    private static void OnCurrentStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The cast holds because this callback is only registered on CurrentStepProperty of this
        // type.
        var dummy = (CameraOverlayControl)d;
        dummy.UpdateVisualStates(true);
    }

    public CameraMatchStep CurrentStep
    {
        get => (CameraMatchStep)GetValue(CurrentStepProperty);
        set => SetValue(CurrentStepProperty, value);
    }

    public ImageSource BaseImage
    {
        get => (ImageSource)GetValue(BaseImageProperty);
        set => SetValue(BaseImageProperty, value);
    }

    public ImageSource OverlayImage
    {
        get => (ImageSource)GetValue(OverlayImageProperty);
        set => SetValue(OverlayImageProperty, value);
    }

    public ImageSource UndistortedOverlayImage
    {
        get => (ImageSource)GetValue(UndistortedOverlayImageProperty);
        set => SetValue(UndistortedOverlayImageProperty, value);
    }

    public ImageSource AlignedImage
    {
        get => (ImageSource)GetValue(AlignedImageProperty);
        set => SetValue(AlignedImageProperty, value);
    }

    public ImageSource CroppedOverlayImage
    {
        get => (ImageSource)GetValue(CroppedOverlayImageProperty);
        set => SetValue(CroppedOverlayImageProperty, value);
    }

    public object BaseImageHeader
    {
        get => GetValue(BaseImageHeaderProperty);
        set => SetValue(BaseImageHeaderProperty, value);
    }

    public object OverlayImageHeader
    {
        get => GetValue(OverlayImageHeaderProperty);
        set => SetValue(OverlayImageHeaderProperty, value);
    }

    public IList<Point> BaseImagePoints
    {
        get => (IList<Point>)GetValue(BaseImagePointsProperty);
        set => SetValue(BaseImagePointsProperty, value);
    }

    public IList<Point> OverlayImagePoints
    {
        get => (IList<Point>)GetValue(OverlayImagePointsProperty);
        set => SetValue(OverlayImagePointsProperty, value);
    }

    public bool CanPickBasePoints
    {
        get => (bool)GetValue(CanPickBasePointsProperty);
        set => SetValue(CanPickBasePointsProperty, value);
    }

    public bool CanPickOverlayPoints
    {
        get => (bool)GetValue(CanPickOverlayPointsProperty);
        set => SetValue(CanPickOverlayPointsProperty, value);
    }

    public Rect CropRegion
    {
        get => (Rect)GetValue(CropRegionProperty);
        set => SetValue(CropRegionProperty, value);
    }

    public bool IsCropVisible
    {
        get => (bool)GetValue(IsCropVisibleProperty);
        set => SetValue(IsCropVisibleProperty, value);
    }

    public double OverlayOpacity
    {
        get => (double)GetValue(OverlayOpacityProperty);
        set => SetValue(OverlayOpacityProperty, value);
    }

    public bool IsProcessing
    {
        get => (bool)GetValue(IsProcessingProperty);
        set => SetValue(IsProcessingProperty, value);
    }

    private static void OnIsProcessingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Step changes made while processing are skipped by UpdateVisualStates. For example, if
        // CurrentStep moves from Crop to Process while IsProcessing is true, the Crop state stays
        // until IsProcessing becomes false, and then the Process state is applied here. Setting
        // IsProcessing to true causes no state change in this code.
        bool currentIsProcessing = (bool)e.NewValue;
        if (!currentIsProcessing && d is CameraOverlayControl control)
        {
            control.UpdateVisualStates(true);
        }
    }

    private void OverlayImage_OnDrop(object sender, DragEventArgs e)
    {
        // The sender is replaced by this control, so subscribers never see the inner template
        // element.
        OverlayImageDrop?.Invoke(this, e);
    }

    private void BaseImage_OnDrop(object sender, DragEventArgs e)
    {
        BaseImageDrop?.Invoke(this, e);
    }

    /// <summary>
    /// Runs each time a template is applied; drop wiring is attached to whatever parts the current
    /// template supplies.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The drop target must opt in with AllowDrop, or WPF never raises Drop on it.
        if (GetTemplateChild(TemplateOverlayPartName) is FrameworkElement partImage)
        {
            partImage.AllowDrop = true;
            partImage.Drop += OverlayImage_OnDrop;
        }

        if (GetTemplateChild(TemplateBasePartName) is FrameworkElement baseImage)
        {
            baseImage.AllowDrop = true;
            baseImage.Drop += BaseImage_OnDrop;
        }

        // The first state after the template loads is applied without transitions, so no animation
        // plays when the control first appears.
        UpdateVisualStates(false);
    }

    /// <summary>
    /// Maps CurrentStep to the matching state name. It does nothing while IsProcessing is true and
    /// relies on OnIsProcessingChanged to apply the pending step afterwards.
    /// </summary>
    private void UpdateVisualStates(bool useTransitions)
    {
        if (!IsProcessing)
        {
            switch (CurrentStep)
            {
                case CameraMatchStep.LoadData:
                    VisualStateManager.GoToState(this, VisualStateLoadData, useTransitions);
                    break;
                case CameraMatchStep.PickLines:
                    VisualStateManager.GoToState(this, VisualStatePickLines, useTransitions);
                    break;
                case CameraMatchStep.PickPoints:
                    VisualStateManager.GoToState(this, VisualStatePickPoints, useTransitions);
                    break;
                case CameraMatchStep.Crop:
                    VisualStateManager.GoToState(this, VisualStateCrop, useTransitions);
                    break;
                case CameraMatchStep.Process:
                    VisualStateManager.GoToState(this, VisualStateProcess, useTransitions);
                    break;
                case CameraMatchStep.ScannerAccuracy:
                    VisualStateManager.GoToState(this, VisualStateScannerAccuracy, useTransitions);
                    break;
                case CameraMatchStep.PickMeasuredPoints:
                    VisualStateManager.GoToState(this, VisualStatePickMeasuredPoints, useTransitions);
                    break;
                case CameraMatchStep.PickKnownLines:
                    VisualStateManager.GoToState(this, VisualStatePickKnownLines, useTransitions);
                    break;
                // An enum value without a case here leaves the control in its previous visual
                // state.
                default:
                    break;
            }
        }
    }
}
