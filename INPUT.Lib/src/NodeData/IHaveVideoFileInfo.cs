/*
 * Exposes read-only video file info for the implementing node.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public interface IHaveVideoFileInfo
{
    VideoFileInfo FileInfo { get; }
}
