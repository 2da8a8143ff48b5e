/*
 * Exposes whichever instance is currently loaded through the static Current property, so other
 * code can reach the live drag preview without holding a reference to it. The control also carries
 * dependency properties that describe the drop: the target and its template, whether the preview
 * and tooltip are visible, whether a drop is possible, and the action text.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls.FileList;

public class DragPreviewContentControl : ContentControl
{
    /// <summary>
    /// Holds the most recently loaded instance. It is null before any instance loads and again
    /// after an unload.
    /// </summary>
    public static DragPreviewContentControl Current { get; set; }

    public DragPreviewContentControl()
    {
        // Subscribing here ties Current to the control's time in the visual tree rather than to
        // when the object is constructed.
        Loaded += DragPreviewContentControl_Loaded;
        Unloaded += DragPreviewContentControl_Unloaded;
    }

    private void DragPreviewContentControl_Unloaded(object sender, RoutedEventArgs e)
    {
        // This always clears Current, so unloading any instance nulls it, even if another instance
        // loaded later.
        Current = null;
    }

    private void DragPreviewContentControl_Loaded(object sender, RoutedEventArgs e)
    {
        Current = this;
    }

    /// <summary>
    /// Registered without metadata, so DropTarget starts as null.
    /// </summary>
    public static readonly DependencyProperty DropTargetProperty = DependencyProperty.Register(nameof(DropTarget), typeof(object), typeof(DragPreviewContentControl));

    public object DropTarget
    {
        get => GetValue(DropTargetProperty);
        set => SetValue(DropTargetProperty, value);
    }

    public static readonly DependencyProperty DropTargetTemplateProperty = DependencyProperty.Register(nameof(DropTargetTemplate), typeof(DataTemplate), typeof(DragPreviewContentControl));

    public DataTemplate DropTargetTemplate
    {
        get => (DataTemplate)GetValue(DropTargetTemplateProperty);
        set => SetValue(DropTargetTemplateProperty, value);
    }

    /// <summary>
    /// Defaults to Visible, so the preview shows unless a setter or binding hides it.
    /// </summary>
    public static readonly DependencyProperty DragPreviewVisibilityProperty = DependencyProperty.Register(nameof(DragPreviewVisibility), typeof(Visibility), typeof(DragPreviewContentControl), new PropertyMetadata(Visibility.Visible));

    public Visibility DragPreviewVisibility
    {
        get => (Visibility)GetValue(DragPreviewVisibilityProperty);
        set => SetValue(DragPreviewVisibilityProperty, value);
    }

    public static readonly DependencyProperty DragTooltipVisibilityProperty = DependencyProperty.Register(nameof(DragTooltipVisibility), typeof(Visibility), typeof(DragPreviewContentControl), new PropertyMetadata(Visibility.Visible));

    public Visibility DragTooltipVisibility
    {
        get => (Visibility)GetValue(DragTooltipVisibilityProperty);
        set => SetValue(DragTooltipVisibilityProperty, value);
    }

    /// <summary>
    /// Defaults to false, so a drop counts as not possible until this is set.
    /// </summary>
    public static readonly DependencyProperty IsDropPossibleProperty = DependencyProperty.Register(nameof(IsDropPossible), typeof(bool), typeof(DragPreviewContentControl), new PropertyMetadata(false));

    public bool IsDropPossible
    {
        get => (bool)GetValue(IsDropPossibleProperty);
        set => SetValue(IsDropPossibleProperty, value);
    }

    public static readonly DependencyProperty DropActionTextProperty = DependencyProperty.Register(nameof(DropActionText), typeof(string), typeof(DragPreviewContentControl));

    public string DropActionText
    {
        get => (string)GetValue(DropActionTextProperty);
        set => SetValue(DropActionTextProperty, value);
    }
}
