namespace INPUT.Messages;

/// <summary>
/// Message asking the rendering engine to fit the video to the window
/// </summary>
internal record FitVideoToWindowMessage();
