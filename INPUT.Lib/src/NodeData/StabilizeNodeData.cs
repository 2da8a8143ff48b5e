/*
 * Holds the shakiness and smoothing levels of a stabilize step and compares them on top of the
 * base node data.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.NodeData;

public class StabilizeNodeData : BaseNodeData
{
    public StabilizeNodeData(object source, int shakiness, int smoothing, NodeDataTypes outputTypes) : base(source, outputTypes)
    {
        Shakiness = shakiness;
        Smoothing = smoothing;
    }

    public int Shakiness { get; }

    public int Smoothing { get; }

    /// <summary>
    /// This overload is public, unlike the protected typed overloads in the sibling classes, so
    /// callers can reach it directly. It skips the exact-type check done in Equals(INodeData).
    /// </summary>
    public bool Equals(StabilizeNodeData other)
    {
        if (base.Equals(other) && this.Shakiness.Equals(other.Shakiness))
            return this.Smoothing.Equals(other.Smoothing);

        return false;
    }

    public override bool Equals(INodeData other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        if (other.GetType() != this.GetType())
            return false;
        return this.Equals((StabilizeNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        // Uses the per-process seed of HashCode.Combine, so the hash values must not be stored.
        return System.HashCode.Combine(base.GetHashCode(), this.Shakiness, this.Smoothing);
    }
}
