/*
 * Node data that pairs a source object with the node data of a subtitle stream to add. Equality
 * and the hash code use only Source and the exact runtime type, so two instances that differ only
 * in SubtitleStreamNodeData compare equal.
 */
using System;

namespace INPUT.Lib.NodeData;

public class AddSubtitleNodeData : INodeData
{
    public AddSubtitleNodeData(object source, INodeData subtitleStreamNodeData)
    {
        Source = source;
        SubtitleStreamNodeData = subtitleStreamNodeData;
    }

    public object Source { get; }

    public INodeData SubtitleStreamNodeData { get; set; }

    protected bool Equals(AddSubtitleNodeData other)
    {
        return Equals(Source, other.Source);
    }

    public bool Equals(INodeData other)
    {
        // Routes through the object overload so the null, reference and type checks apply.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj is null) {
            return false;
        }

        if (ReferenceEquals(this, obj)) {
            return true;
        }

        if (obj.GetType() != GetType()) {
            return false;
        }

        return Equals((AddSubtitleNodeData)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Source);
    }
}
