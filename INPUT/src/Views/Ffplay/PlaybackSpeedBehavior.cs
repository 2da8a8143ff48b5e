/*
 * Pushes a playback speed and an optional frame rate from two bindable properties to the attached
 * VideoPlayer. A change to either property turns PlaybackSpeed into a ratio and passes it with
 * FramesPerSecond to SetSpeedRatio. Nothing is applied while detached, and values set before
 * attaching take effect only at the next change.
 */
using System.Windows;
using INPUT.ViewModels.Ffplay;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Views.Ffplay;

public class PlaybackSpeedBehavior : Behavior<VideoPlayer>
{
    /// <summary>
    /// Defaults to Normal; shares its callback with FramesPerSecondProperty, so changing either
    /// property reapplies both.
    /// </summary>
    public static readonly DependencyProperty PlaybackSpeedProperty =
        DependencyProperty.Register(nameof(PlaybackSpeed), typeof(PlaybackSpeed), typeof(PlaybackSpeedBehavior),
            new PropertyMetadata(PlaybackSpeed.Normal, OnPropertyChanged));

    /// <summary>
    /// Null by default; the value is handed to SetSpeedRatio as is.
    /// </summary>
    public static readonly DependencyProperty FramesPerSecondProperty =
        DependencyProperty.Register(nameof(FramesPerSecond), typeof(double?), typeof(PlaybackSpeedBehavior),
            new PropertyMetadata(default(double?), OnPropertyChanged));

    public PlaybackSpeed PlaybackSpeed
    {
        get => (PlaybackSpeed)GetValue(PlaybackSpeedProperty);
        set => SetValue(PlaybackSpeedProperty, value);
    }

    public double? FramesPerSecond
    {
        get => (double?)GetValue(FramesPerSecondProperty);
        set => SetValue(FramesPerSecondProperty, value);
    }

    private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var behavior = d as PlaybackSpeedBehavior;
        if (behavior == null)
            return;
        var player = behavior.AssociatedObject;
        if (player == null)
            return;
        // Reads both current property values rather than e.NewValue, so the player always receives
        // the full current pair.
        var speedRatio = behavior.PlaybackSpeed.GetSpeedRatio();
        player.SetSpeedRatio(speedRatio, behavior.FramesPerSecond);
    }
}
