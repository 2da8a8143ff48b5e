/*
 * Makes sure positions are calculated for the given canvas editor node data.
 */
namespace INPUT.Lib.NodeData;

public interface IEnsurePositionsCalculated
{
    void EnsurePositionsCalculated (CanvasEditorNodeData nodeData);
}
