/*
 * Node data carrying an optional levels Range. Equality and hashing extend the base with that
 * range, compared through its own Equals. A null range equals only another null range and
 * contributes 0 to the hash.
 */
using Range = INPUT.Lib.Settings.Range;

namespace INPUT.Lib.NodeData;

public class LevelsAdjustmentNodeData : BaseNodeData
{
    public LevelsAdjustmentNodeData(object source, Range? range, NodeDataTypes outputTypes) : base(source, outputTypes)
    {
        Range = range;
    }

    public Range? Range { get; }
    
    protected bool Equals(LevelsAdjustmentNodeData other)
    {
        return base.Equals(other) && Equals(Range, other.Range);
    }

    public override bool Equals(INodeData? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((LevelsAdjustmentNodeData)other);
    }

    public override int GetHashCode()
    {
        // The base hash is multiplied by 397 before the range hash is XOR-ed in. With a null
        // range, the result is simply base*397.
        return (base.GetHashCode() * 397) ^ (Range != null ? Range.GetHashCode() : 0);
    }
}
