/*
 * Contract with one yes-or-no check over a read-only list of node data.
 */
namespace INPUT.Lib.Services;

public interface IConcatenateDemuxerService
{
    bool FilesAreTheSameCodec(IReadOnlyList<NodeData.INodeData> nodes);
}
