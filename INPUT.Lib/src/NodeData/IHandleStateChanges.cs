/*
 * Receives a state change as an active flag, integer progress and an input node state.
 */
namespace INPUT.Lib.NodeData;

public interface IHandleStateChanges
{
    void StateChanged (bool isActive, int progress, InputNodeState state);
}
