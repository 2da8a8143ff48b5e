/*
 * Applies an AppTheme across the app. It resolves the theme to a ControlzEx theme name, a Telerik
 * Windows11 colour variation and an icon set, then switches the ControlzEx theme and loads the
 * matching Telerik preset. After that it overrides palette geometry, copies accent colours from
 * the new ControlzEx theme and swaps the icon set.
 */
using System.Windows;
using System.Windows.Media;
using ControlzEx.Theming;
using Telerik.Windows.Controls;

namespace INPUT.Lib.Settings;

internal static partial class ThemeManagerExtensions
{
    /// <summary>
    /// The ControlzEx theme names of the app's custom accent (Themes/MahApps.Metro.Custom.xaml) in its dark and light
    /// base schemes.
    /// </summary>
    private const string UiDarkTheme = "Dark.Custom";

    private const string UiLightTheme = "Light.Custom";

    public static void ChangeTheme(this ThemeManager manager, AppTheme theme)
    {
        var (themeName, variant, iconsSet) = theme;
        var currentTheme = manager.ChangeTheme(Application.Current, themeName);
        Windows11Palette.ColorVariation currentVariant = variant;
        IconsSet currentIconsSet = iconsSet;

        // The preset is loaded before the overrides below, so they apply on top of it.
        Windows11Palette.LoadPreset(currentVariant);

        Windows11Palette.Palette.FocusThickness = new Thickness(1d);
        Windows11Palette.Palette.CornerRadius = new CornerRadius(3d);
        Windows11Palette.Palette.OverlayCornerRadius = new CornerRadius();
        Windows11Palette.Palette.InputFocusThickness = new Thickness();

        // Accent colours come from the ControlzEx theme just applied, so both libraries share one
        // accent.
        Windows11Palette.Palette.AccentSelectedColor = Windows11Palette.Palette.AccentColor = currentTheme.PrimaryAccentColor;
        Windows11Palette.Palette.AccentMouseOverColor = (Color)currentTheme.Resources["AccentColor.MouseOver"];
        Windows11Palette.Palette.AccentPressedColor = (Color)currentTheme.Resources["AccentColor.Pressed"];

        IconSources.ChangeIconsSet(currentIconsSet);
    }

    /// <summary>
    /// Applies only the theme name to the target element; the Telerik palette and icons are left
    /// unchanged.
    /// </summary>
    public static void ChangeTheme(this ThemeManager manager, FrameworkElement target, AppTheme theme)
    {
        var (themeName, _, _) = theme;
        manager.ChangeTheme(target, themeName);
    }

    private static void Deconstruct(this AppTheme theme, out string themeName, out Windows11Palette.ColorVariation variant, out IconsSet iconsSet)
    {
        // SystemDefault follows the Windows app light setting read on each call. Dark, or
        // SystemDefault with light apps off, maps to dark; every other case maps to light.
        bool isLightTheme = WindowsThemeHelper.AppsUseLightTheme();
        
        (themeName, variant, iconsSet) =
            (theme ==
            AppTheme.Dark
            ||
            (theme == AppTheme.SystemDefault && isLightTheme == false)) switch
            {
                true =>
                    (UiDarkTheme, Windows11Palette.ColorVariation.Dark, IconsSet.Dark),
                false =>
                    (UiLightTheme, Windows11Palette.ColorVariation.Light, IconsSet.Light)
            };
    }
}
