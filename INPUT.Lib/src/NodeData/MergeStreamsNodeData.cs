/*
 * Node data holding only a source object. Equality needs the same runtime type and equal sources,
 * and a null source hashes to 0.
 */
namespace INPUT.Lib.NodeData;

public class MergeStreamsNodeData(object source) : INodeData
{
    public object Source { get; } = source;

    protected bool Equals(MergeStreamsNodeData other)
    {
        return Equals(Source, other.Source);
    }

    public bool Equals(INodeData other)
    {
        // Routes through the object override so its null and exact-type checks apply here too.
        return ((object)this).Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals((MergeStreamsNodeData)obj);
    }

    public override int GetHashCode()
    {
        if (Source is null)
            return 0;

        return Source.GetHashCode();
    }
}
