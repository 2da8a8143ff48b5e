/*
 * Internal input node data that carries a Subclip and declares its output types.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

internal interface ISubclipNodeData : IInputNodeData, INodeData, IHaveOutputType
{
    Subclip Subclip { get; }
}
