/*
 * Reapplies a fixed AppTheme to the attached element through ThemeManager whenever the
 * application-wide theme changes, so the element does not follow the app theme. Detaching removes
 * the ThemeChanged handler.
 */
using System.Windows;
using ControlzEx.Theming;
using INPUT.Lib.Settings;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

public class ThemeOverrideBehavior : Behavior<FrameworkElement>
{
    public AppTheme Theme { get; init; }

    protected override void OnDetaching()
    {
        ThemeManager.Current.ThemeChanged -= Current_ThemeChanged;
        base.OnDetaching();
    }

    private void Current_ThemeChanged(object sender, ThemeChangedEventArgs e)
    {
        // Theme changes aimed at any other target, including the element itself, are ignored.
        if (e.Target == Application.Current)
        {
            ApplyTheme();
        }
    }

    private void ApplyTheme()
    {
        ThemeManager.Current.ChangeTheme(AssociatedObject, Theme);
    }
}
