/*
 * Pairs a corrected Mat, which cannot be null here, with a bounding rectangle.
 */
using OpenCvSharp;

namespace INPUT.Imaging.LensCorrection;

public class LensCorrectionResult(Mat result, Rect boundingRect) : ImageResult(result)
{
    public Rect BoundingRect { get; } = boundingRect;
}
