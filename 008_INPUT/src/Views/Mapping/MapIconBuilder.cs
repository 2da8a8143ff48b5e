using ControlzEx.Theming;
using INPUT.Lib;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace INPUT.Views.Mapping;

public static partial class MapIconBuilder
{
    /// <summary>
    /// The heaviest typeface of the icon text font family is picked, so labels use its boldest
    /// weight.
    /// </summary>
    private static Typeface TextTypeface { get; } =
            GetResource<FontFamily>(BrushKeys.IconTextFontFamily).GetTypefaces().OrderByDescending(x => x.Weight.ToOpenTypeWeight()).First();

    
    private static Typeface IconTypeface { get; } =
            GetResource<FontFamily>(BrushKeys.IconFontFamily).GetTypefaces().First();

    private static string IconGlyph { get; } =
            GetResource<string>(BrushKeys.IconGlyph);

    private static Brush BorderBrush { get; set; } =
            GetResource<Brush>(BrushKeys.IconBorder);

    private static Brush OuterBorderBrush { get; set; } =
            GetResource<Brush>(BrushKeys.IconOuterBorder);

    private static Brush BackgroundBrush { get; set; } =
            GetResource<Brush>(BrushKeys.IconBackground);

    /// <summary>
    /// The icon brush starts out as the same brush as the border.
    /// </summary>
    private static Brush IconBrush { get; set; } = BorderBrush;
    static MapIconBuilder()
    {
        // The handler is added once, when the class is first used, so later application theme
        // changes reach the static brushes.
        ThemeManager.Current.ThemeChanged += ThemeChanged;
    }
    
    private static void ThemeChanged(object? sender, ThemeChangedEventArgs e)
    {
        // Only theme changes on the application itself reset the brushes; changes on single
        // windows or controls are ignored.
        if (Equals(e.Target, Application.Current))
        {
            SetThemeBrushes();
        }
    }

    [return: NotNull]
    private static T GetResource<T>(string key)
    {
        if (Application.Current.TryFindResource(key) is T resource)
        {
            return resource;
        }

        // A missing or wrongly typed resource throws here, and inside a static initializer that
        // makes the whole class unusable.
        throw new InvalidOperationException("Resource not found in current application - " + key);
    }
}
