/*
 * Carries the lines, the source and target sizes, and an optional pair of K1 bounds for one lens
 * distortion request.
 */
using Norderio.Ffmpeg.Models;

namespace INPUT.Imaging.LensCorrection;

public readonly record struct LensDistortionRequest
{
    public required IReadOnlyList<DistortionLine> Lines { get; init; }
    public required Size SourceSize { get; init; }
    public required Size TargetSize { get; init; }
    public (double Min, double Max)? ConstrainK1 { get; init; }
}
