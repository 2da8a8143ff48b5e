/*
 * Publishes the transform that a Viewbox applies to its content as attached properties on the
 * Viewbox, together with the inverse of that transform, for bindings to read. After each layout
 * pass, the handler reads the transform from the Viewbox's first visual child. It updates both
 * properties only when that transform differs from the one already stored. Both properties default
 * to the identity transform, so readers see no scaling before the first update.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

public class ViewboxTransformBehavior : Behavior<Viewbox>
{
    public static readonly DependencyProperty TransformProperty =
        DependencyProperty.RegisterAttached(
            nameof(Transform),
            typeof(Transform),
            typeof(ViewboxTransformBehavior),
            new PropertyMetadata(Transform.Identity));

    /// <summary>
    /// There is no CLR property for this one, so it is registered with a literal name and reached
    /// only through its static accessors.
    /// </summary>
    public static readonly DependencyProperty TransformInverseProperty =
        DependencyProperty.RegisterAttached(
            "TransformInverse",
            typeof(Transform),
            typeof(ViewboxTransformBehavior),
            new PropertyMetadata(Transform.Identity));

    public static Transform GetTransform(DependencyObject dependencyObject)
    {
        return (Transform)dependencyObject.GetValue(TransformProperty);
    }

    public static void SetTransform(DependencyObject dependencyObject, Transform value)
    {
        dependencyObject.SetValue(TransformProperty, value);
    }

    public static Transform GetTransformInverse(DependencyObject dependencyObject)
    {
        return (Transform)dependencyObject.GetValue(TransformInverseProperty);
    }

    public static void SetTransformInverse(DependencyObject dependencyObject, Transform value)
    {
        dependencyObject.SetValue(TransformInverseProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.LayoutUpdated += LayoutUpdated;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.LayoutUpdated -= LayoutUpdated;
        base.OnDetaching();
    }

    private void LayoutUpdated(object? sender, EventArgs e)
    {
        // If the first visual child is not a ContainerVisual, nothing is published for this pass.
        if (VisualTreeHelper.GetChild(AssociatedObject, 0) is not ContainerVisual visual)
        {
            return;
        }
        // Transform has no equality override, so this compares references. The properties are set
        // only when the child holds a different Transform object, not on every LayoutUpdated.
        if (GetTransform(AssociatedObject) != visual.Transform)
        {
            SetTransform(AssociatedObject, visual.Transform);

            // Inverse is null for a non-invertible transform, such as a zero scale, and the code
            // then falls back to identity. A uniform scale of 2 gives an inverse scale of 0.5.
            SetTransformInverse(AssociatedObject, visual.Transform?.Inverse as Transform ?? Transform.Identity);
        }
    }
}
