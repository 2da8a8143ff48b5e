/*
 * Graph of INodeData nodes that adds a Clone returning ExecutionGraph, with equality taken from
 * the base Graph comparison.
 */
namespace INPUT.Lib.Graphs;

using System;
using Norderio.Ffmpeg.Filters;
using NodeData;

public class ExecutionGraph : Graph<INodeData>, IEquatable<ExecutionGraph>
{
    public ExecutionGraph()
    {
    }

    public ExecutionGraph(params INodeData[] items) : base(items)
    {
    }

    public ExecutionGraph(IEnumerable<INodeData> items) : base(items)
    {
    }

    public new ExecutionGraph Clone()
    {
        return base.Clone<ExecutionGraph>();
    }

    public bool Equals(ExecutionGraph? other)
    {
        return base.Equals(other);
    }
    
    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        
        // Requiring the exact runtime type means an instance of a derived class never equals a
        // plain ExecutionGraph.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        
        return Equals((ExecutionGraph) obj);
    }
}
