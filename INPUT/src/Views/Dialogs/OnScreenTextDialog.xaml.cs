/*
 * Hosts a Telerik diagram holding one text shape whose font, colours, opacity, position and width
 * are two-way bound to a LabelOptions object taken from the view model. The shape is built once,
 * when the first OnScreenTextDialogViewModel arrives as data context. The constructor replaces the
 * diagram's dragging service and hooks the resizing service so that, while a resize runs, mouse
 * moves outside the image's bounds are swallowed. The OK click copies the shape's rendered height
 * back into LabelOptions, and unloading detaches the resizing and shape handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using INPUT.Converters;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Views.Dialogs;

public partial class OnScreenTextDialog
{
    /// <summary>
    /// Registered as the diagram's dragging service; its DragAllowedArea follows the size of
    /// OriginalImage.
    /// </summary>
    private readonly OnScreenDragging _OnScreenDragging;
    private readonly IResizingService _OnScreenResizing;

    private bool IsResizing { get; set; }

    public LabelOptions LabelOptions
    {
        get => (LabelOptions)GetValue(LabelOptionsProperty);
        set => SetValue(LabelOptionsProperty, value);
    }

    public static readonly DependencyProperty LabelOptionsProperty =
        DependencyProperty.Register(nameof(LabelOptions),
            typeof(LabelOptions),
            typeof(OnScreenTextDialog),
            new PropertyMetadata(null));

    public OnScreenTextDialog()
    {
        InitializeComponent();
        // Its StartResizing and CompleteResizing events set and clear IsResizing.
        _OnScreenResizing = Diagram.ServiceLocator.GetService<IResizingService>();
        _OnScreenDragging = new OnScreenDragging(Diagram);
        Diagram.ServiceLocator.Register<IDraggingService>(_OnScreenDragging);
        DataContextChanged += GenerateOnScreenTextDialog_DataContextChanged;
        Unloaded += GenerateOnScreenTextDialog_Unloaded;
        _OnScreenResizing.StartResizing += _OnScreenResizing_StartResizing;
        Loaded += Dialog_loaded;
        _OnScreenResizing.CompleteResizing += _OnScreenResizing_CompleteResizing;
    }

    private void Dialog_loaded(object sender, RoutedEventArgs args)
    {
        // Unsubscribing makes the fit run only on the first load. Animation is off so the fit
        // applies at once, and the finally block turns it back on even if FitToBounds throws.
        Loaded -= Dialog_loaded;
        try
        {
            Zoombox.IsAnimated = false;
            Zoombox.FitToBounds();
        }
        finally
        {
            Zoombox.IsAnimated = true;
        }
    }

    private void GenerateOnScreenTextDialog_Unloaded(object sender, RoutedEventArgs e)
    {
        _OnScreenResizing.StartResizing -= _OnScreenResizing_StartResizing;
        _OnScreenResizing.CompleteResizing -= _OnScreenResizing_CompleteResizing;

        // The diagram holds at most one shape here; SingleOrDefault throws if there are more.
        var textShape = Diagram.Shapes.SingleOrDefault() as RadDiagramTextShape;
        if (textShape is not null)
        {
            textShape.BeginEdit -= TextShape_BeginEdit;
            textShape.SizeChanged -= TextShape_SizeChanged;
        }
    }

    protected override void OnPreviewMouseMove(MouseEventArgs e)
    {
        // During a resize, a move outside DragAllowedArea, measured in OriginalImage coordinates,
        // is marked handled so later handlers that skip handled events do not act on it.
        if (IsResizing)
        {
            var dragAllowedArea = _OnScreenDragging.DragAllowedArea;
            if (!dragAllowedArea.Contains(e.GetPosition(OriginalImage)))
            {
                e.Handled = true;
            }
        }

        base.OnPreviewMouseMove(e);
    }

    private void _OnScreenResizing_StartResizing(object sender, CancelingManipulationEventArgs e)
    {
        IsResizing = true;
    }

    private void _OnScreenResizing_CompleteResizing(object sender, ResizingEventArgs e)
    {
        IsResizing = false;
    }

    private void GenerateTextShape(out RadDiagramTextShape textShape)
    {
        textShape = new RadDiagramTextShape();
        // Height is set once rather than bound, which is why OK reads ActualHeight back.
        textShape.Height = LabelOptions.Height;
        Bind(textShape, ContentControl.ContentProperty, "Text");

        BindFontProperties(textShape);
        BindCommonProperty(textShape);

        // Size and edit changes both refresh the diagram's Tag, see ForceMultiBindingUpdate.
        textShape.SizeChanged += TextShape_SizeChanged;
        textShape.BeginEdit += TextShape_BeginEdit;
        Diagram.AddShape(textShape, null, false);
    }

    private void GenerateOnScreenTextDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is not OnScreenTextDialogViewModel dataContext)
        {
            return;
        }

        // Detached after the first matching context so a later change cannot add a second shape. A
        // null LabelOptions is replaced by a new instance stored on both the view model and this
        // control.
        DataContextChanged -= GenerateOnScreenTextDialog_DataContextChanged;
        var options = dataContext.LabelOptions;
        options ??= dataContext.LabelOptions = new LabelOptions();

        LabelOptions = options;

        // Must follow the assignment above, since every binding uses LabelOptions as its source.
        GenerateTextShape(out var textShape);
    }

    private void ForceMultiBindingUpdate()
    {
        // A fresh Guid always differs from the old Tag, so any binding on Diagram.Tag is
        // re-evaluated.
        Diagram.Tag = Guid.NewGuid();
    }

    private void TextShape_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ForceMultiBindingUpdate();
    }

    private void TextShape_BeginEdit(object sender, RadRoutedEventArgs e)
    {
        ForceMultiBindingUpdate();
    }

    private void OriginalImage_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // The rectangle starts at the origin with the image's size, matching positions taken
        // relative to OriginalImage.
        _OnScreenDragging.DragAllowedArea = new Rect(e.NewSize);
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        var textShape = Diagram.Shapes.SingleOrDefault() as RadDiagramTextShape;
        if (textShape is not null)
        {
            // Stores the rendered height, since Height has no binding back to the options.
            LabelOptions.Height = textShape.ActualHeight;
        }
    }

    private void Zoombox_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is Xceed.Wpf.Toolkit.Zoombox.Zoombox zoombox)
            zoombox.GoHome();
    }

    private void BindCommonProperty(RadDiagramTextShape textShape)
    {
        Bind(textShape, RadDiagramItem.PositionProperty, "Position");
        // Width goes through RoundDoubleConverter on its way between shape and options.
        Bind(textShape, FrameworkElement.WidthProperty, "Width", new RoundDoubleConverter());
    }

    /// <summary>
    /// The text shape follows the label's font, size and colours.
    /// </summary>
    private void BindFontProperties(RadDiagramTextShape textShape)
    {
        Bind(textShape, Control.FontFamilyProperty, "FontName");
        Bind(textShape, Control.FontSizeProperty, "FontSize");
        Bind(textShape, Control.ForegroundProperty, "Foreground", new SolidColorBrushConverter());
        Bind(textShape, Control.BackgroundProperty, "Background", new SolidColorBrushConverter());
        Bind(textShape, UIElement.OpacityProperty, "ShapeOpacity");
    }

    private void Bind(RadDiagramTextShape textShape, DependencyProperty property, string labelOption, IValueConverter convert = null)
    {
        // Two-way binding on the LabelOptions property named by labelOption; the converter is
        // optional.
        textShape.SetBinding(property,
            new Binding(labelOption)
            {
                Source = LabelOptions,
                Mode = BindingMode.TwoWay,
                Converter = convert
            });
    }

    void OnScreenTextDialog_OnKeyDown(object sender, KeyEventArgs e)
    {
        // While left Ctrl is held, the diagram ignores the mouse, so clicks reach whatever lies
        // beneath it; key up restores hit testing.
        if (e.Key == Key.LeftCtrl)
            Diagram.IsHitTestVisible = false;
    }

    void OnScreenTextDialog_OnKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.LeftCtrl)
            Diagram.IsHitTestVisible = true;
    }

    private partial class OnScreenDragging : DraggingService
    {
        private readonly RadDiagram _Diagram;
        public Rect DragAllowedArea { get; set; }
        private Point _LastPoint;

        public OnScreenDragging(RadDiagram diagram) : base(diagram)
        {
            _Diagram = diagram;
        }

        public override void InitializeDrag(Point point)
        {
            // Records the drag's start point before the base service begins the drag.
            _LastPoint = point;

            base.InitializeDrag(point);
        }
    }
}
