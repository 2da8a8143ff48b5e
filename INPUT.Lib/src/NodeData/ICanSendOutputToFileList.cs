/*
 * Settable flag for whether output goes to the file list pane.
 */
namespace INPUT.Lib.NodeData;

public interface ICanSendOutputToFileList
{
    bool SendOutputToFileListPane { get; set; }
}
