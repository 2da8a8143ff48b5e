namespace INPUT.Messages;

/// <summary>
/// Sets the playback speed a newly played file starts with.
/// </summary>
public record InitializePlaybackSpeedMessage(double Speed);
