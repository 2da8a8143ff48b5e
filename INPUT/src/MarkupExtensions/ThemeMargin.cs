/*
 * A XAML markup extension that builds a Thickness from named spacing weights. Each side takes its
 * own setting first, then its axis (Horizontal or Vertical), then Uniform, then zero.
 */
using System.Windows;
using System.Windows.Markup;

namespace INPUT.MarkupExtensions;

[MarkupExtensionReturnType(typeof(Thickness))]
public class ThemeMargin : MarkupExtension
{
    /// <summary>
    /// The enum values are the spacing amounts in device-independent units.
    /// </summary>
    public enum Weight
    {
        None = 0,
        Small = 4,
        Medium = 8,
        Large = 16,
        ExtraLarge = 24
    }

    public Weight? Uniform { get; set; }
    public Weight? Vertical { get; set; }
    public Weight? Horizontal { get; set; }
    public Weight? Left { get; set; }
    public Weight? Top { get; set; }
    public Weight? Right { get; set; }
    public Weight? Bottom { get; set; }

    /// <summary>
    /// For example, Uniform=Small with Top=Large gives Left 4, Top 16, Right 4, Bottom 4.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        new Thickness(
            (int)(Left ?? Horizontal ?? Uniform ?? 0),
            (int)(Top ?? Vertical ?? Uniform ?? 0),
            (int)(Right ?? Horizontal ?? Uniform ?? 0),
            (int)(Bottom ?? Vertical ?? Uniform ?? 0));
}
