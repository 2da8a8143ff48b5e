/*
 * Immutable record that pairs a CameraViewModel with a GpsLocation value.
 */
using INPUT.Lib.Models;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public record CameraGpsLocationChanged(CameraViewModel Camera, GpsLocation GpsLocation);
