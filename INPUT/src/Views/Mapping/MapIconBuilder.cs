/*
 * Renders camera marker images for the ArcGIS map with WPF drawing primitives, taking fonts, a
 * glyph and brushes from the application resources. The typefaces and glyph are read once, when
 * the type is initialized. The brushes are reread whenever the application theme changes, so
 * markers created afterwards use the new theme. Each marker is drawn into a DrawingVisual,
 * rasterized at 96 DPI and handed to ArcGIS as PNG bytes. A missing or mistyped resource throws
 * during type initialization.
 */
using ControlzEx.Theming;
using INPUT.Lib;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace INPUT.Views.Mapping;

public static partial class MapIconBuilder
{
    /// <summary>
    /// Picks the heaviest weight the family offers: the typefaces are sorted by descending OpenType
    /// weight and the first is taken.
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
    /// The glyph uses the border color. SetThemeBrushes reassigns it together with the border
    /// brush.
    /// </summary>
    private static Brush IconBrush { get; set; } = BorderBrush;
    static MapIconBuilder()
    {
        ThemeManager.Current.ThemeChanged += ThemeChanged;
    }
    
    private static void ThemeChanged(object? sender, ThemeChangedEventArgs e)
    {
        // Only theme changes aimed at the whole application refresh the brushes. Changes that
        // target other elements are ignored.
        if (Equals(e.Target, Application.Current))
        {
            SetThemeBrushes();
        }
    }

    /// <summary>
    /// Rereads the theme brushes after the application theme changed.
    /// </summary>
    private static void SetThemeBrushes()
    {
        // BorderBrush must be refreshed before IconBrush is copied from it, or the glyph would
        // keep the old theme's color.
        BorderBrush = GetResource<Brush>(BrushKeys.IconBorder);
        OuterBorderBrush = GetResource<Brush>(BrushKeys.IconOuterBorder);
        BackgroundBrush = GetResource<Brush>(BrushKeys.IconBackground);
        IconBrush = BorderBrush;
    }

    /// <summary>
    /// Draws the camera pin: a round badge holding the icon glyph, filled with the given color (or
    /// the theme background), a thicker border when selected and an optional count label below.
    /// </summary>
    public static Esri.ArcGISRuntime.UI.RuntimeImage CreateCameraMarkerImage(Color? color = null, bool isSelected = false, string? count = null)
    {
        // Geometry: a 40 px badge whose outer ring has radius 20. The inner disc has radius 17,
        // with a 2 px border, or 4 px when selected. The glyph is drawn at 20 px.
        const double size = 40;
        double dpi = 96;
        var visual = new DrawingVisual();
        double height = size;
        using (var context = visual.RenderOpen())
        {
            var center = new Point(size / 2, size / 2);
            // A caller's color gets a fresh solid brush. A null color falls back to the theme
            // background.
            Brush fill = color is { } c ? new SolidColorBrush(c) : BackgroundBrush;
            context.DrawEllipse(OuterBorderBrush, null, center, size / 2, size / 2);
            context.DrawEllipse(fill, new Pen(BorderBrush, isSelected ? 4 : 2), center, size / 2 - 3, size / 2 - 3);

            var glyph = new FormattedText(IconGlyph, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                IconTypeface, size / 2, IconBrush, dpi / 96);
            // Subtracting half the glyph's measured size centers it on the badge.
            context.DrawText(glyph, new Point(center.X - glyph.Width / 2, center.Y - glyph.Height / 2));

            if (!string.IsNullOrEmpty(count))
            {
                var text = new FormattedText(count, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                    TextTypeface, 12, BorderBrush, dpi / 96);
                // The label sits directly under the badge at y = 40, with 3 px padding on each
                // side. For example, text 10 px wide gives a rectangle from x = 12 that is 16 px
                // wide.
                context.DrawRectangle(BackgroundBrush, new Pen(BorderBrush, 1),
                    new Rect(center.X - text.Width / 2 - 3, size, text.Width + 6, text.Height));
                context.DrawText(text, new Point(center.X - text.Width / 2, size));
                // The bitmap grows downward by the label's height, so the label is not clipped.
                height += text.Height;
            }
        }

        // Ceiling rounds up fractional text heights. Pbgra32 keeps the corners outside the circle
        // transparent.
        var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)Math.Ceiling(size), (int)Math.Ceiling(height), dpi, dpi, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
        encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
        using var stream = new System.IO.MemoryStream();
        encoder.Save(stream);
        // ToArray copies the PNG bytes out, so disposing the stream afterwards does not affect the
        // image.
        return new Esri.ArcGISRuntime.UI.RuntimeImage(stream.ToArray());
    }

    /// <summary>
    /// Application resource keys of the map icon's theme values.
    /// </summary>
    private static class BrushKeys
    {
        public const string IconTextFontFamily = "MapIconTextFontFamily";
        public const string IconFontFamily = "MapIconFontFamily";
        public const string IconGlyph = "MapIconGlyph";
        public const string IconBorder = "MapIconBorderBrush";
        public const string IconOuterBorder = "MapIconOuterBorderBrush";
        public const string IconBackground = "MapIconBackgroundBrush";
    }

    /// <summary>
    /// Searches the application's resources. It throws, naming the key, when the key is missing or
    /// its value is not a T.
    /// </summary>
    [return: NotNull]
    private static T GetResource<T>(string key)
    {
        if (Application.Current.TryFindResource(key) is T resource)
        {
            return resource;
        }

        throw new InvalidOperationException("Resource not found in current application - " + key);
    }
}
