/*
 * Adds a Thickness attached property for an AdornedElementPlaceholder that offsets the margin of
 * the element it adorns. The value is not stored on the adorned element. Instead, each change
 * first subtracts the old thickness from that element's current Margin and then adds the new one.
 * This keeps any margin the element had before the offset was applied.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.AttachedProperties;

internal class AdornedElement
{
    public static readonly DependencyProperty MarginProperty = DependencyProperty.RegisterAttached(
        "Margin",
        typeof(Thickness),
        typeof(AdornedElement),
        new PropertyMetadata(
            defaultValue: default(Thickness), 
            OnMarginChanged));

    private static void OnMarginChanged(
        DependencyObject @do,
        DependencyPropertyChangedEventArgs e)
    {
        // This is a hard cast, so setting the property on anything other than an
        // AdornedElementPlaceholder throws. If the adorned element is missing or is not a
        // FrameworkElement, the change is ignored.
        var element = ((AdornedElementPlaceholder)@do).AdornedElement
            as FrameworkElement;

        if (element is null)
            return;

        // The old value is removed first. Each change then moves the margin only by the difference
        // between the old and new thickness.
        if (e.OldValue is Thickness oldThickness)
        {
            var left = element.Margin.Left;
            var top = element.Margin.Top;
            var right = element.Margin.Right;
            var bottom = element.Margin.Bottom;

            // Deltas: remove the previously applied thickness from each side.
            left -= oldThickness.Left;
            top -= oldThickness.Top;
            right -= oldThickness.Right;
            bottom -= oldThickness.Bottom;
            element.Margin = new Thickness(
                left,
                top,
                right,
                bottom);
        }
        // For example, a left margin of 5 with an old value of 2 and a new value of 3 ends up as 5
        // - 2 + 3 = 6.
        if (e.NewValue is Thickness newThickness)
        {
            var left = element.Margin.Left;
            var top = element.Margin.Top;
            var right = element.Margin.Right;
            var bottom = element.Margin.Bottom;

            // Deltas: apply the new thickness to each side.
            left += newThickness.Left;
            top += newThickness.Top;
            right += newThickness.Right;
            bottom += newThickness.Bottom;
            element.Margin = new Thickness(
                left,
                top,
                right,
                bottom);
        }
    }

    public static void SetMargin(AdornedElementPlaceholder element, Thickness value) =>
        element.SetValue(MarginProperty, value);

    public static Thickness GetMargin(AdornedElementPlaceholder element) =>
        (Thickness)element.GetValue(MarginProperty);
}
