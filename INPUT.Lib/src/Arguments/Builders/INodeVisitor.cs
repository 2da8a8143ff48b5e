using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Execution;
using INPUT.Lib.NodeData;
// ReSharper disable CheckNamespace

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// An object that can visit an execution graph and its nodes
/// </summary>
/// <typeparam name="T"></typeparam>
public interface INodeVisitor<out T>
{
    /// <summary>
    /// Visit a node and return some object
    /// </summary>
    /// <param name="executionGraph">The graph that the node is in</param>
    /// <param name="provider">The object that provides access to services that the node may want</param>
    T Visit(Graph<INodeData> executionGraph, IDataProvider provider);
}
