/*
 * View model for a map canvas where the user draws shapes into the current camera's annotation
 * collection. Pointer input is expected in order. BeginAnnotation on a press creates a shape for
 * the current Mode, or adds a polygon vertex. UpdateAnnotation on a move stretches the shape, and
 * CompleteAnnotation on release enforces a minimum size and ends the in-progress shape held in
 * NewAnnotation. Polygons stay in progress across several presses until closed. Messenger messages
 * keep the selection in sync with the rest of the app, and leaving the project map view turns
 * drawing off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ViewModels;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class MapCanvasViewModel : ObservableObject, IRecipient<MainWindowViewChanged>, IRecipient<FocusedAnnotationChangedMessage>
{
    private IMessenger Messenger { get; }

    [ObservableProperty]
    private AddDrawingMode _Mode;

    /// <summary>
    /// Annotations is read through Camera, so a camera change also raises a change for Annotations;
    /// while Camera is null every add, remove and clear does nothing.
    /// </summary>
    [ObservableProperty] 
    [NotifyPropertyChangedFor(nameof(Annotations))]
    private CameraViewModel _Camera;

    [ObservableProperty]
    private MapAnnotationViewModel? _SelectedAnnotation;

    [ObservableProperty] 
    private Color _ActiveColor = (Color)ColorConverter.ConvertFromString("#FF0000");

    [ObservableProperty] 
    private int _AnnotationThickness = 3;

    public ObservableCollection<MapAnnotationViewModel>? Annotations => Camera?.Annotations;

    /// <summary>
    /// The camera's GPS position as a pin list; empty while the camera has no location.
    /// </summary>
    public IList<MapGps> Pins => Camera?.GpsData is { } gps ? [gps] : [];

    [ObservableProperty]
    private Rect _Viewport = Rect.Empty;

    /// <summary>
    /// The shape being drawn, null between gestures; Begin, Update, Complete and OnModeChanged all
    /// share it.
    /// </summary>
    private MapAnnotationViewModel? NewAnnotation { get; set; }
    
    /// <summary>
    /// The press point, which UpdateAnnotation keeps as the fixed corner of a sized shape.
    /// </summary>
    private Point BeginPosition { get; set; }

    public MapCanvasViewModel(IMessenger messenger)
    {
        Messenger = messenger;
        // RegisterAll subscribes this instance to both message types it implements IRecipient for.
        Messenger.RegisterAll(this);
    } 
    
    [RelayCommand]
    public void RemoveAnnotation(MapAnnotationViewModel? annotation)
    {
        Annotations?.Remove(annotation!);
    }

    public void AddAnnotation(MapAnnotationViewModel annotation)
    {
        Annotations?.Add(annotation);
    }

    [RelayCommand]
    private void ClearAnnotations()
    {
        Annotations?.Clear();
    }

    public void BeginAnnotation(Point position)
    {
        // These modes draw nothing, so no NewAnnotation is created.
        if (Mode is AddDrawingMode.None or AddDrawingMode.Erase)
        {
            return;
        }
        
        BeginPosition = position;
        // A polygon's last point floats with the pointer; a press pins it at the press, then
        // either closes the polygon or adds a new floating point.
        if (NewAnnotation is not PolygonAnnotation polygon)
        {
            CreateAnnotation(position);
        }
        else
        {
            polygon.Points[^1] = position;
            if (polygon.CanClose)
            {
                // Closing drops the just-pinned point, so the closing press adds no extra vertex.
                polygon.Points.RemoveAt(polygon.Points.Count - 1);
                polygon.IsClosed = true;
            }
            else
                polygon.Points.Add(position);
        }
    }

    public void CompleteAnnotation(Point position)
    {   
        // An open polygon stays in NewAnnotation so later presses keep adding vertices.
        if (NewAnnotation is PolygonAnnotation { IsClosed : false })
        {
            return;
        }
        
        if (NewAnnotation is ISizedAnnotation sized)
        {
            // Minimum sizes are 128 by 32 for text and 10 by 10 otherwise; a click without a drag
            // leaves a rectangle at 0 by 0, which becomes 10 by 10.
            var width = sized is TextAnnotation ? 128 : 10;
            var height = sized is TextAnnotation ? 32 : 10;
            sized.Width = Math.Max(width, sized.Width);
            sized.Height = Math.Max(height, sized.Height);
        }
        
        NewAnnotation = null;
    }

    public void UpdateAnnotation(Point position)
    {
        switch (NewAnnotation)
        {
            case ISizedAnnotation sized:
                // Min and Abs let a drag go in any direction: a press at (50,40) and a move to
                // (20,70) give Left 20, Width 30, Top 40, Height 30.
                NewAnnotation.Left = Math.Min(BeginPosition.X, position.X);
                sized.Width = Math.Abs(BeginPosition.X - position.X);
                NewAnnotation.Top = Math.Min(BeginPosition.Y, position.Y);
                sized.Height = Math.Abs(BeginPosition.Y - position.Y);
                break;
            case ArrowAnnotation arrow:
                arrow.X2 = position.X;
                arrow.Y2 = position.Y;
                break;
            case PolygonAnnotation { IsClosed : false } polygon:
                // Only the floating vertex moves; a closed polygon ignores movement.
                polygon.Points[^1] = position;
                break;
        }
    }

    [RelayCommand]
    private void OnAnimationTogglePressed(MapAnnotationViewModel? annotation)
    {
        if (annotation is DynamicAnnotation dynamicAnnotation)
        {
            // The message carries the annotation's current IsRecording value as its state.
            var newState = dynamicAnnotation.IsRecording;
            Messenger.Send(new FocusAnnotationMessage(annotation, newState));
        }
    }

    private void CreateAnnotation(Point position)
    {
        // A mode with no shape throws; BeginAnnotation filters out None and Erase before this is
        // reached.
        MapAnnotationViewModel annotation = Mode switch
        {
            AddDrawingMode.Arrow => new ArrowAnnotation(),
            AddDrawingMode.Rectangle => new RectangleAnnotation(),
            AddDrawingMode.Ellipse => new EllipseAnnotation(),
            AddDrawingMode.Text => new TextAnnotation(),
            AddDrawingMode.Polygon => new PolygonAnnotation(),
            _ => throw new InvalidOperationException()
        };

        // Set the thickness of the annotation to what the user set.
        annotation.Thickness = AnnotationThickness;
        // Set the foreground color of the annotation to what the user set.
        annotation.ForegroundColor = ActiveColor;

        if (annotation is ISizedAnnotation)
        {
            annotation.Left = position.X;
            annotation.Top = position.Y;
        }
        else if (annotation is ArrowAnnotation arrow)
        {
            // Both ends start at the press, so a click without a drag leaves no line to the corner.
            arrow.X1 = arrow.X2 = position.X;
            arrow.Y1 = arrow.Y2 = position.Y;
        }
        else if (annotation is PolygonAnnotation polygon)
        {
            polygon.Points.Add(position);
            // The first point is the fixed start vertex and the second is the floating one that
            // UpdateAnnotation moves.
            polygon.Points.Add(position);
            polygon.FillColor = ActiveColor;
            polygon.FillOpacity = 0.15;
        }

        if (annotation is TextAnnotation text)
        {
            // Text replaces the user's foreground color set above with white on black.
            text.BackgroundColor = Colors.Black;
            text.ForegroundColor = Colors.White;
            text.FontSize = 18;
        }

        Annotations?.Add(annotation);
        // Selecting the new shape runs OnSelectedAnnotationChanged, which sends a focus message.
        SelectedAnnotation = NewAnnotation = annotation;
    }

    partial void OnModeChanged(AddDrawingMode value)
    {
        // Switching mode mid-drawing removes the unfinished shape, such as an open polygon.
        if (NewAnnotation is { } annotation)
        {
            Annotations?.Remove(annotation);
            NewAnnotation = null;
        }
    }

    partial void OnSelectedAnnotationChanged(MapAnnotationViewModel? value)
    {
        // A null selection or an animated dynamic annotation sends no focus message.
        if (value is null or DynamicAnnotation { IsAnimated: true })
        {
            return;
        }

        Messenger.Send(new FocusAnnotationMessage(value, true));
    }

    void IRecipient<MainWindowViewChanged>.Receive(MainWindowViewChanged message)
    {
        if (message.OldValue is ProjectMapViewModel)
        {
            // Through OnModeChanged, this also discards any unfinished shape.
            Mode = AddDrawingMode.None;
        }
    }
    void IRecipient<FocusedAnnotationChangedMessage>.Receive(FocusedAnnotationChangedMessage message)
    {
        // A message without an annotation leaves the current selection unchanged.
        if (message.Annotation is { } annotation)
        {
            SelectedAnnotation = annotation;
        }
    }
}
