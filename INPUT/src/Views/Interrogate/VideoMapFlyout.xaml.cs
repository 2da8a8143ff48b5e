/*
 * Turns a playback position into a left margin for a timeline marker, and passes the GPS picker's
 * save, cancel and location-reset commands from this flyout to its map view model. Each command
 * handler does nothing unless the DataContext is a FlyoutMapViewModel.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using INPUT.Converters;
using INPUT.ViewModels.Mapping;
using INPUT.Views.Mapping;

using UserControl = System.Windows.Controls.UserControl;

namespace INPUT.Views.Interrogate;

public class TimeMarginValueConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object? parameter, CultureInfo culture) {
        if (values is not null)
        {
            object? first = null;
            int? count = values?.Length;
            // The binding must supply exactly three values: position, duration and a width as a
            // double. Any other count or type yields UnsetValue.
            if (count == 3)
            {
                first = values![0];
                if (first is not TimeSpan)
                    return DependencyProperty.UnsetValue;
                var position = (TimeSpan) first;
    
                first = values![1];
                if (first is not TimeSpan)
                    return DependencyProperty.UnsetValue;
                var duration = (TimeSpan) first;
    
                first = values![2];
                if (first is double)
                {
                    // Scales the elapsed fraction by the width. For example, 30 s of 120 s on a
                    // 400-wide track gives a left margin of 100.
                    return new Thickness(position.TotalSeconds / duration.TotalSeconds * (double) first, 0, 0, 0);
                }
            }
        }

        return DependencyProperty.UnsetValue;
    }
}


public partial class VideoMapFlyout : UserControl
{
    /// <summary>
    /// This is null when the DataContext is missing or of another type.
    /// </summary>
    FlyoutMapViewModel? ViewModel => DataContext as FlyoutMapViewModel;

    public VideoMapFlyout()
    {
        InitializeComponent();
        // These bindings on the control handle the picker commands when they are raised inside
        // this flyout.
        CommandBindings.Add(new CommandBinding(GpsPicker.Saved, OnSaved));
        CommandBindings.Add(new CommandBinding(GpsPicker.Cancelled, OnCancelled));
        CommandBindings.Add(new CommandBinding(GpsPicker.LocationReset, OnLocationReset));
    }

    private void OnCancelled(object sender, ExecutedRoutedEventArgs e)
    {
        if (ViewModel is null)
            return;
        ViewModel.Cancel();
    }

    private void OnSaved(object sender, ExecutedRoutedEventArgs e)
    {
        if (ViewModel is null)
            return;
        ViewModel.Save();
    }

    private void OnLocationReset(object sender, ExecutedRoutedEventArgs e)
    {
        if (ViewModel is null)
            return;
        ViewModel.ResetLocation();
    }
}
