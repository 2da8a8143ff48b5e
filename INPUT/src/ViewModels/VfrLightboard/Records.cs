/*
 * Bundles the inputs for LED detection on a preview and for LED state detection on a grid image;
 * only Distance can change after construction.
 */
using System.Windows;

using OpenCvSharp;

using Rect = System.Windows.Rect;

namespace INPUT.ViewModels.VfrLightboard;

public record LedDetectionRequest(LedPreview Preview)
{
    /// <summary>
    /// An empty rectangle leaves Region null, so it counts as no region at all.
    /// </summary>
    public LedDetectionRequest(LedPreview preview, Rect region) : this(preview)
    {
        if (!region.IsEmpty)
            Region = region;
    }

    public Rect? Region { get; private init; }

    public int MinimumSize { get; init; } = 15;

    public int MaximumSize { get; init; } = 500;

    public int Distance { get; set; } = 1;
}

public record LedStateDetectionRequest(LightboardGrid Grid,
    Mat Image,
    LedPreview Preview,
    Rect RegionOfInterest,
    IEnumerable<VfrLight> Lights);
