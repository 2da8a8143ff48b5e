/*
 * Code-behind for a user control with two string dependency properties, Label and Text, that its
 * markup can bind to. Both default to null and have no change callbacks, so setting them only
 * stores the value for bindings to read.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Interrogate;

public partial class LabeledTextControl : UserControl
{
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label),
        typeof(string),
        typeof(LabeledTextControl),
        new PropertyMetadata(default));

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(LabeledTextControl),
        new PropertyMetadata(default));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// InitializeComponent loads the control's XAML. The named parts of the markup are not
    /// available before it runs.
    /// </summary>
    public LabeledTextControl()
    {
        InitializeComponent();
    }
}
