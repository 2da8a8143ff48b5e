/*
 * Project map playback. InitAsync receives an input node, and the other members play, play from a
 * timestamp, stop, seek and fit the zoom box to its content. CurrentFile and CurrentFrame are
 * nullable.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public interface IPlaybackViewModel
{
    Task<bool> InitAsync(BaseInputNode node);
    Task<bool> PlayFromTimestampAsync(DateTime timestamp);
    Task<bool> PlayAsync();
    Task Stop();
    Task Seek(double position);
    VideoFileInfo? CurrentFile { get; }
    Frame? CurrentFrame { get; }

    Task ZoomboxFitContent();
}
