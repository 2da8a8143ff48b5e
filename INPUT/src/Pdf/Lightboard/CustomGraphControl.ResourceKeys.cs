namespace INPUT.Pdf.Lightboard;

using System.Windows;

public partial class CustomGraphControl
{
    // Resource keys of the graph's brushes, which the XAML looks up dynamically.
    public static ComponentResourceKey GridLineColorKey { get; } = new(typeof(CustomGraphControl), nameof(GridLineColorKey));
    public static ComponentResourceKey MaxColorKey { get; } = new(typeof(CustomGraphControl), nameof(MaxColorKey));
    public static ComponentResourceKey AverageColorKey { get; } = new(typeof(CustomGraphControl), nameof(AverageColorKey));
    public static ComponentResourceKey MinColorKey { get; } = new(typeof(CustomGraphControl), nameof(MinColorKey));
}
