using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

/// <summary>
/// Drop-in search box with a clear (X) button. Set <see cref="Text"/> (optionally two-way bound to
/// the view model) and <see cref="Placeholder"/>; the X button clears Text when clicked.
/// </summary>
public partial class ClearableSearchBox : System.Windows.Controls.Control
{
    public const string ClearButtonPartName = "PART_ClearButton";

    public static readonly DependencyProperty PlaceholderProperty =
        DependencyProperty.Register(nameof(Placeholder), typeof(string), typeof(ClearableSearchBox), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(ClearableSearchBox), new PropertyMetadata(string.Empty));

    /// <summary>
    /// The clear button is optional. Without a Button under the expected part name, the box still
    /// works but nothing clears it.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        if (GetTemplateChild(ClearButtonPartName) is Button button)
        {
            button.Click += ClearButton_Click;
        }
    }

    /// <summary>
    /// SetCurrentValue keeps any binding on Text in place. A two-way bound view model therefore
    /// receives the empty string, instead of the binding being replaced by a local value.
    /// </summary>
    private void ClearButton_Click(object sender, RoutedEventArgs e) => SetCurrentValue(TextProperty, string.Empty);

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
