/*
 * A user control whose code side exposes slider settings (minimum, maximum, value, tick snapping
 * and tick frequency) as dependency properties, with the visual part built by InitializeComponent
 * from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

/// <summary>
/// Interaction logic for PopupSlider.xaml
/// </summary>
public partial class PopupSlider : UserControl {
    /// <summary>
    /// By default the range runs from 0 to 100, Value and TickFrequency start at 0, and SnapToTick
    /// starts false.
    /// </summary>
    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(PopupSlider), new PropertyMetadata(0d));
    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(PopupSlider), new PropertyMetadata(100d));
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(PopupSlider), new PropertyMetadata(default(double)));
    public static readonly DependencyProperty SnapToTickProperty = DependencyProperty.Register(nameof(SnapToTick), typeof(bool), typeof(PopupSlider), new PropertyMetadata(default(bool)));
    public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(nameof(TickFrequency), typeof(double), typeof(PopupSlider), new PropertyMetadata(default(double)));

    public double Minimum {
        get => (double)GetValue(MinimumProperty);
        // SetCurrentValue changes the effective value without replacing a binding or other value
        // source on the property, so assigning from code keeps any existing binding in place.
        set => SetCurrentValue(MinimumProperty, value);
    }
    public double Maximum {
        get => (double)GetValue(MaximumProperty);
        set => SetCurrentValue(MaximumProperty, value);
    }
    public double Value {
        get => (double)GetValue(ValueProperty);
        set => SetCurrentValue(ValueProperty, value);
    }
    public bool SnapToTick {
        get => (bool)GetValue(SnapToTickProperty);
        set => SetCurrentValue(SnapToTickProperty, value);
    }
    public double TickFrequency {
        get => (double)GetValue(TickFrequencyProperty);
        set => SetCurrentValue(TickFrequencyProperty, value);
    }

    public PopupSlider() {
        InitializeComponent();
    }
}
