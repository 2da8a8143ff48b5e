/*
 * Shows a TextBlock's own text as its tooltip, but only while the text is wider than the space the
 * block was given. Attaching binds the tooltip to Text and listens for size changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

public class TextOverflowTooltip : Behavior<TextBlock>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
        AssociatedObject.SetBinding(FrameworkElement.ToolTipProperty, new Binding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
            Path = new PropertyPath(nameof(TextBlock.Text)),
        });
    }

    protected override void OnDetaching()
    {
        AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
        base.OnDetaching();
    }

    private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Measuring with unlimited space makes DesiredSize the full width the text wants. For
        // example, text wanting 120 in a block 80 wide enables the tooltip, and at 150 wide it is
        // disabled.
        AssociatedObject.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        ToolTipService.SetIsEnabled(AssociatedObject, e.NewSize.Width < AssociatedObject.DesiredSize.Width);
    }
}
