/*
 * Holds a resolution in dots per inch for each axis and reads the WPF main window's current device
 * scaling. It falls back to the 96 DPI reference when there is no application, window or
 * composition target. Dividing two values gives ratios for each axis.
 */
namespace INPUT.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;

public record Dpi(double X, double Y)
{
    private const double ReferenceDpi = 96d;

    [ExcludeFromCodeCoverage]
    public static Dpi Current
    {
        get
        {
            var app = System.Windows.Application.Current;
            var window = app is null ? null : app.MainWindow;
            if (window is null)
            {
                return Dpi.Independent;
            }

            var source = System.Windows.PresentationSource.FromVisual(window);
            var compositionTarget = source is null ? null : source.CompositionTarget;
            if (compositionTarget is null)
            {
                return Dpi.Independent;
            }

            // M11 and M22 are the horizontal and vertical device scale; at 150% scaling, 96 * 1.5
            // gives 144.
            return new Dpi(
                Dpi.ReferenceDpi * compositionTarget.TransformToDevice.M11,
                Dpi.ReferenceDpi * compositionTarget.TransformToDevice.M22);
        }
    }

    public static Dpi Independent { get; } = new Dpi(ReferenceDpi, ReferenceDpi);

    public static (double X, double Y) operator /(Dpi numerator, Dpi denominator)
    {
        ArgumentNullException.ThrowIfNull(numerator);
        ArgumentNullException.ThrowIfNull(denominator);

        // For example, 144 over the 96 Independent value gives 1.5 on each axis.
        return (numerator.X / denominator.X, numerator.Y / denominator.Y);
    }

    public static (double X, double Y) Divide(Dpi left, Dpi right)
    {
        return left / right;
    }
}
