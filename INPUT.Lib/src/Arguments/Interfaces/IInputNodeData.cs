using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using System;

namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// An argument that represents data going in to an execution graph
/// </summary>
public interface IInputNodeData
    : INodeData, IEquatable<INodeData>, IHaveOutputType
{
    /// <summary>
    /// The name of the node
    /// </summary>
    string Name { get; }
        
    /// <summary>
    /// Is the node participating in execution?
    /// </summary>
    bool IsActive
    {
        get;
        set;
    }

    /// <summary>
    /// The URL path to an image preview for this input
    /// </summary>
    string? PreviewImage
    {
        get;
        set;
    }

    /// <summary>
    /// How far along execution is for this file
    /// </summary>
    int Progress
    {
        // This reports how far execution has got for this file.
        get;
        set;
    }
}
