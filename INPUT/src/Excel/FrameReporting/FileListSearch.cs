/*
 * Fetches the markers an IFileList keeps for one stream of a video file, passing them back as
 * marker input node data.
 */
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;

namespace INPUT.Excel.FrameReporting;

public class FileListSearch : IFileListSearch
{
    private IFileList FileList { get; }

    public FileListSearch(IFileList fileList)
    {
        FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
    }

    public IEnumerable<MarkerInputNodeData> GetMarkers(VideoFileInfo fileInfo, int streamIndex)
    {
        // OfType silently drops data of other types.
        return FileList.GetMarkersForFile(fileInfo, streamIndex).Select(x => x.GetData()).OfType<MarkerInputNodeData>();
    }
}
