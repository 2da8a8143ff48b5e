/*
 * Immutable record that carries a single CameraViewModel and nothing else.
 */
namespace INPUT.ViewModels.Mapping.ProjectMap;

public record BeginCameraPlayback(
    CameraViewModel Camera);
