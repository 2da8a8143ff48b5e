/*
 * Shows a volume button that opens a slider popup while the pointer hovers over the button or the
 * popup, and that mutes or restores the volume when clicked. Hover handlers and the click handler
 * share the popup's open state and the Volume property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace INPUT.Controls;

public partial class VolumeControl : UserControl
{
    public static readonly DependencyProperty VolumeProperty =
        DependencyProperty.Register(nameof(Volume), typeof(double), typeof(VolumeControl),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public double Volume
    {
        get => (double)GetValue(VolumeProperty);
        set => SetValue(VolumeProperty, value);
    }

    public VolumeControl()
    {
        InitializeComponent();
    }

    private void VolumeButtonMouseEnter(object sender, MouseEventArgs e)
    {
        VolumeSliderPopup.IsOpen = true;
    }

    private void VolumeButtonMouseLeave(object sender, MouseEventArgs e)
    {
        // Only close if the mouse isn't over the popup
        if (!VolumeSliderPopup.IsMouseOver)
        {
            // The popup stays open when the pointer moves from the button into it; the popup's own
            // leave handler closes it afterwards.
            VolumeSliderPopup.IsOpen = false;
        }
    }

    private void VolumeSliderPopupMouseLeave(object sender, MouseEventArgs e)
    {
        // Leaving the popup closes it even if the pointer returns to the button.
        VolumeSliderPopup.IsOpen = false;
    }

    private void VolumeButtonClick(object sender, RoutedEventArgs e)
    {
        // Toggle mute: a zero volume becomes full volume, any other volume becomes zero
        if (Math.Abs(Volume - 0) < double.Epsilon)
        {
            Volume = 1;
        }
        else
        {
            Volume = 0;
        }
    }
}
