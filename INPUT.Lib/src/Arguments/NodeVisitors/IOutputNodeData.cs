using INPUT.Lib.NodeData;
using System;

namespace INPUT.Lib.Arguments.NodeVisitors;

/// <summary>
/// A node that represents data coming out of an execution graph
/// </summary>
public interface IOutputNodeData
    : INodeData, IEquatable<INodeData>
{
    /// <summary>
    /// The name of the node
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The path the output is written to
    /// </summary>
    string OutputPath
    {
        // This is settable so the output location can be reassigned after the node is created.
        get;
        set;
    }
}
