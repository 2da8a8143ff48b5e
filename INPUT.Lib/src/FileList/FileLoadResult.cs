/*
 * Reports whether a file load succeeded and which node data types it produced.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.FileList;
internal class FileLoadResult(bool success, NodeDataTypes nodeDataTypes) {
    public bool Success { get; set; } = success;
    public NodeDataTypes OutputTypes { get; set; } = nodeDataTypes;
}
