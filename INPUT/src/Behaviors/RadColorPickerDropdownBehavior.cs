using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

/// <summary>
/// Workaround behavior for Telerik RadColorPicker dropdown issue.
/// The RadColorPicker has a known issue where its dropdown popup doesn't appear
/// when the a parent window binding changes.
/// This behavior manually opens the dropdown by setting IsDropDownOpen in response to button clicks.
/// </summary>
internal class RadColorPickerDropdownBehavior : Behavior<RadColorPicker>
{
    /// <summary>
    /// Identifies the IsEnabled attached property that enables/disables the behavior on a RadColorPicker.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            nameof(GetIsEnabled),
            typeof(bool),
            typeof(RadColorPickerDropdownBehavior),
            new PropertyMetadata(defaultValue: false, OnIsEnabledChanged));

    /// <summary>
    /// Gets the value of the IsEnabled attached property for the specified object.
    /// </summary>
    /// <param name="obj">The object from which to get the property value.</param>
    /// <returns>True if the behavior is enabled; otherwise, false.</returns>
    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    /// <summary>
    /// Sets the value of the IsEnabled attached property for the specified object.
    /// </summary>
    /// <param name="obj">The object on which to set the property value.</param>
    /// <param name="value">The value to set.</param>
    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// Handles changes to the IsEnabled attached property.
    /// When set to true, attaches the behavior to the RadColorPicker.
    /// When set to false, detaches the behavior from the RadColorPicker.
    /// </summary>
    /// <param name="d">The dependency object (RadColorPicker) where the property changed.</param>
    /// <param name="e">Event data containing the old and new values of the property.</param>
    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Setting the property on anything other than a RadColorPicker has no effect.
        if (d is RadColorPicker radColorPicker)
        {
            // At most one instance is expected per picker, so only the first found is considered.
            RadColorPickerDropdownBehavior? thisBehavior = Interaction.GetBehaviors(radColorPicker).OfType<RadColorPickerDropdownBehavior>().FirstOrDefault();
            // Setting true adds the behavior only when none is attached yet, so repeated true
            // values never stack handlers.
            if (e.NewValue is true && thisBehavior == null)
            {
                Interaction.GetBehaviors(radColorPicker).Add(new RadColorPickerDropdownBehavior());
                return;
            }

            // Already attached; nothing to do.
            if (e.NewValue is true && thisBehavior != null)
            {
                return;
            }

            // Setting false removes the attached instance, which unsubscribes Click through
            // OnDetaching; false with nothing attached is a no-op.
            if (e.NewValue is false && thisBehavior != null)
            {
                Interaction.GetBehaviors(radColorPicker).Remove(thisBehavior);
                return;
            }
        }
    }

    /// <summary>
    /// Called when the behavior is attached to a RadColorPicker.
    /// Subscribes to the Click event to handle the dropdown opening manually.
    /// </summary>
    protected override void OnAttached()
    {
        base.OnAttached();
        // Opening is driven from Click because the picker's own popup does not reliably appear on
        // its own.
        AssociatedObject.Click += OnColorPickerButtonClicked;
    }

    /// <summary>
    /// Called when the behavior is detached from a RadColorPicker.
    /// Unsubscribes from the Click event.
    /// </summary>
    protected override void OnDetaching()
    {
        AssociatedObject.Click -= OnColorPickerButtonClicked;
        base.OnDetaching();
    }

    /// <summary>
    /// Handles the Click event of the RadColorPicker.
    /// The Click event fires when the fly-out is raised.
    /// This method manually sets IsDropDownOpen to true to work around the Telerik bug.
    /// </summary>
    /// <param name="sender">The RadColorPicker that was clicked.</param>
    /// <param name="e">Event data.</param>
    private void OnColorPickerButtonClicked(object sender, RoutedEventArgs e)
    {
        // Click is raised when the fly-out is raised. So just set open to true.
        AssociatedObject.IsDropDownOpen = true;
    }
}
