/*
 * A node that has an optional colour for its timeline indicator.
 */
using Norderio.Ffmpeg.Models;

namespace INPUT.ViewModels.Nodes;

public interface IHaveTimelineIndicatorColor
{
    Color? TimelineIndicatorColor { get; set; }
}
