/*
 * Record bundling a video file and snap-to message, with optional node and frame.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Interrogate;

public record FindFrameRequest(VideoFileInfo FileInfo, SnapToMessage Message)
{
    /// <summary>
    /// Stays null unless set through an object initializer or a with expression.
    /// </summary>
    public BaseInputNode? InputNode { get; init; }
    public Frame? CurrentFrame { get; init; }
}
