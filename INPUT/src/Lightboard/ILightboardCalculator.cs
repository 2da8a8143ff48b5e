/*
 * Asynchronously computes lightboard results from a frame collection and a rolling-shutter
 * direction.
 */
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Lightboard;

public interface ILightboardCalculator
{
    Task<List<LightboardCalculation>> CalculateLightboardData(VfrFrameCollection frames, RollingShutterBehavior rollingShutterDirection);
}
