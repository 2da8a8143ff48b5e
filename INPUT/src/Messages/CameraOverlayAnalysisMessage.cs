using INPUT.Lib.Messages;

namespace INPUT.Messages;

/// <summary>
/// Sent with the projected overlay (a base64 JPEG) when the camera match reaches the measuring steps;
/// receivers may take a deferral while they analyse it.
/// </summary>
public record CameraOverlayAnalysisMessage(string Base64Image) : DeferrableMessage;
