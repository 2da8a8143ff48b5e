/*
 * LED detection for a lightboard. It builds a preview while reporting progress as a double,
 * detects the LED grid, aligns a frame to a preview, and detects LED states.
 */
using OpenCvSharp;

namespace INPUT.ViewModels.VfrLightboard;

public interface ILedDetectionService
{
    public Task<LedPreview> GenerateDetectionPreview(LedPreviewRequest request, IProgress<double> progress, CancellationToken token);
    public Task<LightboardGrid> DetectLeds(LedDetectionRequest request, CancellationToken token);
    public Task<Mat> Align(Mat frame, LedPreview preview);
    public Task DetectLedStates(LedStateDetectionRequest request);
}
