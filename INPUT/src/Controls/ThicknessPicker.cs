/*
 * A popup picker of line thicknesses. Thicknesses holds the choices, 1, 3 and 5 by default.
 * LineBrush is the brush to draw with, black by default. SelectedThickness holds the chosen value,
 * defaults to 1 and binds two-way by default. Any change to SelectedThickness, whether from a
 * binding or from code, raises SelectedThicknessChanged, and any selection change closes the
 * popup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using INPUT.Utilities;

namespace INPUT.Controls;

public partial class ThicknessPicker : UserControl
{
    public static readonly DependencyProperty SelectedThicknessProperty
        = DependencyProperty.Register(nameof(SelectedThickness), typeof(double), typeof(ThicknessPicker),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (o, e) =>
            {
                var thicknessPicker = (ThicknessPicker)o;
                // Copying the event to a local means the null check and the invoke use the same
                // delegate, even if a handler unsubscribes in between.
                var handler = thicknessPicker.SelectedThicknessChanged;
                handler?.Invoke(thicknessPicker, new((double)e.NewValue));
            }));

    public event EventHandler<EventArgs<double>>? SelectedThicknessChanged;

    public double SelectedThickness
    {
        get => (double)GetValue(SelectedThicknessProperty);
        set => SetValue(SelectedThicknessProperty, value);
    }

    public static readonly DependencyProperty ThicknessesProperty =
        DependencyProperty.Register(nameof(Thicknesses), typeof(IEnumerable<double>), typeof(ThicknessPicker),
            new PropertyMetadata(new double[] { 1, 3, 5 }));

    public IEnumerable<double> Thicknesses
    {
        get => (IEnumerable<double>)GetValue(ThicknessesProperty);
        set => SetValue(ThicknessesProperty, value);
    }

    public static readonly DependencyProperty LineBrushProperty =
        DependencyProperty.Register(nameof(LineBrush), typeof(Brush), typeof(ThicknessPicker),
            new PropertyMetadata(Brushes.Black));

    public Brush LineBrush
    {
        get => (Brush)GetValue(LineBrushProperty);
        set => SetValue(LineBrushProperty, value);
    }

    public ThicknessPicker()
    {
        InitializeComponent();
    }

    void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        // Closing on each selection change dismisses the popup as soon as a thickness is chosen.
        Popup.IsOpen = false;
    }
}
