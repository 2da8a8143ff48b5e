using System.IO;
using Metadata = INPUT.Lib.NodeData.Metadata;

namespace INPUT.Messages;

/// <summary>
/// Message to add the capture video maps on the overview panel
/// </summary>
/// <param name="MapRenderVideoFile">Video of project map</param>
/// <param name="VideoSubclipFile">Video from Evidence Subject</param>
/// <param name="TargetFile">Location of the converted file to save as</param>
public record CaptureMapVideoMessage(
    FileInfo MapRenderVideoFile,
    FileInfo VideoSubclipFile,
    FileInfo TargetFile,
    FileInfo TempCombinedFile,
    FileInfo TempAnnotations,
    Metadata TargetMetadata,
    ViewModels.ProgressItem Progress,
    string FileListFolderName,
    double SourceFps,
    int CameraStreamIndex,
    DateTime StartTime,
    DateTime EndTime,
    Lib.Gps.IGpsIndex GpsPoints,
    Lib.Models.GpsLocation StartLocation,
    CancellationToken Token) : Lib.Messages.DeferrableMessage
{
    /// <summary>
    /// Empty when no separate audio source is given; the default is an empty string, never null, so
    /// readers can test length without a null check.
    /// </summary>
    public string AudioSourceFilePath { get; init; } = string.Empty;

    /// <summary>
    /// How much time between the beginning of the source clip
    /// and the audio ... useful for the frames lists, but the
    /// audio part will be useful in various ways
    /// </summary>
    public TimeSpan AudioClipOffset { get; init; } = default;
}
