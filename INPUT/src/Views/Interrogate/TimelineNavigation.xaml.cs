using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using INPUT.Utilities;
using MahApps.Metro.Controls;

namespace INPUT.Views.Interrogate;

/// <summary>
/// Interaction logic for TimelineNavigation.xaml.
/// </summary>
public partial class TimelineNavigation
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TimelineNavigation"/> type.
    /// </summary>
    public TimelineNavigation()
    {
        this.InitializeComponent();

        this.Loaded += this.OnLoaded;
    }

    /// <summary>
    /// Called when this page is loaded.
    /// </summary>
    /// <param name="sender">
    /// The event sender.
    /// </param>
    /// <param name="args">
    /// A <see cref="RoutedEventArgs"/> that contains the event data.
    /// </param>
    private void OnLoaded(object sender, RoutedEventArgs args)
    {
        // Outside a popup there is nothing to close, so no dialog tracking is set up.
        var popup = this.FindAncestor<Popup>();

        if (popup is null)
        {
            return;
        }

        // The owning window is reached through the popup's placement target, because the popup
        // content sits in a separate visual tree.
        var window = popup.PlacementTarget?.FindAncestor<MetroWindow>();

        if (window is null)
        {
            return;
        }

        var descriptor =
            DependencyPropertyDescriptor.FromProperty(
                MetroWindow.IsAnyDialogOpenProperty,
                typeof(MetroWindow));

        if (descriptor is null)
        {
            return;
        }

        // Any change of IsAnyDialogOpen, opening or closing, closes the popup through the same
        // handler the hyperlink uses.
        descriptor.AddValueChanged(window, this.LightDismiss_Click);

        this.Unloaded +=
            (_, _) =>
            {
                // Removing the handler on unload stops the window's property descriptor from
                // holding this control and calling it after it is gone.
                descriptor.RemoveValueChanged(window, this.LightDismiss_Click);
            };
    }

    /// <summary>
    /// Called when the light dismiss <see cref="Hyperlink"/> is clicked.
    /// </summary>
    /// <param name="sender">
    /// The event sender.
    /// </param>
    /// <param name="e">
    /// The event args.
    /// </param>
    private void LightDismiss_Click(object? sender, EventArgs e)
    {
        if (this.FindAncestor<Popup>(null, true) is { } popup)
        {
            popup.IsOpen = false;
        }
    }
}
