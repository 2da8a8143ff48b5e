using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;


namespace INPUT.Behaviors;
/// <summary>
/// This behavior update the source of text box on the Enter key is pressed.
/// </summary>
public class UpdateSourceOnEnterBehavior : Behavior<TextBox>
{

    /// <summary>
    /// Pushes the typed text to its binding source on Enter, so the binding can update on other
    /// triggers.
    /// </summary>
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.KeyDown += OnKeyDown;
    }


    protected override void OnDetaching()
    {
        AssociatedObject.KeyDown -= OnKeyDown;
        base.OnDetaching();
    }


    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var binding = AssociatedObject.GetBindingExpression(TextBox.TextProperty);
            // A TextBox without a binding on Text is left unchanged.
            binding?.UpdateSource();

            // Select all
            AssociatedObject.Dispatcher.BeginInvoke(() => AssociatedObject.SelectAll());
        }
    }
}
