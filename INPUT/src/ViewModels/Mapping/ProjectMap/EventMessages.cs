/*
 * Records carrying a camera for removal, selection or play events, or a nullable map player time.
 */
namespace INPUT.ViewModels.Mapping.ProjectMap;

public record CameraRemovedMessage(CameraViewModel Camera, bool ResetVideoPlayer = false);
public record CameraSelectedMessage(CameraViewModel Camera);
public record CameraPlayMessage(CameraViewModel Camera);
public record MapPlayerTimestampChanged(DateTime? CurrentTime);
