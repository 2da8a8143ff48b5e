using OpenCvSharp;

namespace INPUT.Imaging;

/// <summary>
/// Describes the result of a caller's layout function.
/// Contains the calculated source and destination rectangles as well as an optional size to resize.
/// </summary>
/// <param name="ResizedSize">Optional resized size of the source image. This will be the size of the <see cref="SourceRect"/>.</param>
/// <param name="SourceRect">Rectangle with the coordinates to copy from the source Mat.<br/>Non-optional (unless <see cref="ResizedSize"/> has a value).</param>
/// <param name="DestinationRect">Rectangle with the coordinates to copy to the destination Mat.<br/>Non-optional.</param>
public record LayoutResult(Size ResizedSize, Rect SourceRect, Rect DestinationRect);
