/*
 * Contract that returns marker node data for one stream of a video file, chosen by its stream
 * index.
 */
using System.Collections.Generic;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;

namespace INPUT.Excel.FrameReporting;

public interface IFileListSearch
{
    IEnumerable<MarkerInputNodeData> GetMarkers(VideoFileInfo fileInfo, int streamIndex);
}
