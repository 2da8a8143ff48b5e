using CommunityToolkit.Diagnostics;
using OpenCvSharp;

namespace INPUT.Imaging;

/// <summary>
/// Shared utility for calculating video frame layout (clamped position and crop rectangle)
/// based on viewport state, canvas size, and frame dimensions.
/// </summary>
public static class VideoLayoutCalculator
{
    /// <summary>
    /// Calculates the scaled frame size, clamped viewport X/Y, and crop rect for positioning
    /// a video frame within a canvas of the given size.
    /// </summary>
    public static LayoutResult CalculateLayout(
        int frameWidth, int frameHeight,
        int canvasWidth, int canvasHeight,
        double viewportWidth, double viewportHeight,
        double viewportX, double viewportY)
    {
        // Width and height are divisors below, so zero sizes are rejected before any scaling.
        Guard.IsGreaterThan(frameWidth, 0);
        Guard.IsGreaterThan(frameHeight, 0);
        Guard.IsGreaterThan(canvasWidth, 0);
        Guard.IsGreaterThan(canvasHeight, 0);
        Guard.IsGreaterThan(viewportWidth, 0);
        Guard.IsGreaterThan(viewportHeight, 0);

        // Compute frameScale: viewport size per source pixel.
        double frameScale = (double)viewportWidth / frameWidth;
        double frameScaleY = (double)viewportHeight / frameHeight;

        // Scale so the frame fits the canvas, relative to the viewport scale.
        double uniformScale = Math.Min((double)canvasWidth / frameWidth, (double)canvasHeight / frameHeight);
        // Dividing by the smaller viewport scale keeps the frame fitting the canvas on both axes;
        // when the viewport has the frame's size the scale equals the plain fit scale.
        double photoScale = uniformScale / Math.Min(frameScale, frameScaleY);

        // Rounding may leave the scaled size a pixel off the canvas edge, which the rectangle
        // intersections absorb.
        int scaledWidth = (int)Math.Round(frameWidth * photoScale);
        int scaledHeight = (int)Math.Round(frameHeight * photoScale);
        var frameMat = new Size(scaledWidth, scaledHeight);

        //Get ratios of the viewport offset to its free range on each axis (0 when the viewport matches the frame)
        //and apply them to the free range of the canvas.
        double viewportRatioHorizontal = viewportWidth == frameWidth ? 0 : -viewportX / (viewportWidth - frameWidth);
        // The viewport offset is negated, so an offset of -50 with a viewport 100 larger than the
        // frame gives a ratio of 0.5.
        double viewportRatioVertical = viewportHeight == frameHeight ? 0 : -viewportY / (viewportHeight - frameHeight);

        // The ratio is applied to the canvas free range, which is negative when the scaled frame
        // is larger; for a range of -200 and ratio 0.5 the frame starts at -100.
        int clampedViewportX = (int)((canvasWidth - scaledWidth) * viewportRatioHorizontal);
        int clampedViewportY = (int)((canvasHeight - scaledHeight) * viewportRatioVertical);

        // This is the part of the scaled frame inside the canvas, in frame coordinates, found by
        // shifting the canvas by the negated offset.
        var mapRect = new Rect(0, 0, scaledWidth, scaledHeight)
            .Intersect(new Rect(-clampedViewportX, -clampedViewportY, canvasWidth, canvasHeight));

        // This is the same region placed on the canvas, so both rectangles have equal size.
        var visibleFrameRect = new Rect(clampedViewportX, clampedViewportY, scaledWidth, scaledHeight)
            .Intersect(new Rect(0, 0, canvasWidth, canvasHeight));

        return new LayoutResult(frameMat, mapRect, visibleFrameRect);
    }

    /// <summary>
    /// Calculates a centered fill-to-cover layout: the frame is scaled so both dimensions cover the canvas,
    /// centered, bounded to canvas, with no pan/clamp math.
    /// </summary>
    public static LayoutResult CalculateFillLayout(
        int frameWidth, int frameHeight,
        int canvasWidth, int canvasHeight)
    {
        Guard.IsGreaterThan(frameWidth, 0);
        Guard.IsGreaterThan(frameHeight, 0);
        Guard.IsGreaterThan(canvasWidth, 0);
        Guard.IsGreaterThan(canvasHeight, 0);

        // Scale to fill canvas (cover mode), centered.
        double scale = Math.Max((double)canvasWidth / frameWidth,
                               (double)canvasHeight / frameHeight);

        // Cover scaling makes one scaled side equal to the canvas and the other at least as large,
        // give or take rounding.
        int scaledWidth = (int)Math.Round(frameWidth * scale);
        int scaledHeight = (int)Math.Round(frameHeight * scale);
        var frameMat = new Size(scaledWidth, scaledHeight);

        // Integer halving puts an odd leftover pixel on the far side; the clamp keeps a negative
        // offset from rounding down to zero.
        int offsetX = Math.Max(0, (scaledWidth - canvasWidth) / 2);
        int offsetY = Math.Max(0, (scaledHeight - canvasHeight) / 2);

        // The visible part never exceeds either the canvas or the scaled frame.
        int visibleWidth = Math.Min(canvasWidth, scaledWidth);
        int visibleHeight = Math.Min(canvasHeight, scaledHeight);

        var mapRect = new Rect(offsetX, offsetY, visibleWidth, visibleHeight);
        var visibleFrameRect = new Rect(0, 0, visibleWidth, visibleHeight);

        return new LayoutResult(frameMat, mapRect, visibleFrameRect);
    }
}
