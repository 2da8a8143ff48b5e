/*
 * Accepts new video file info for the implementer to update from.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public interface IUpdateFileInfo
{
    void UpdateFileInfo(VideoFileInfo newInfo);
}
