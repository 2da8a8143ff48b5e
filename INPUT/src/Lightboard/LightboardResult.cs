/*
 * Immutable record pairing a read-only calculation list with a rolling shutter behavior.
 */
using INPUT.ViewModels.VfrLightboard;
using System.Collections.Generic;

namespace INPUT.Lightboard;

public record LightboardResult(IReadOnlyList<LightboardCalculation> Calculations, RollingShutterBehavior ShutterBehavior);
