/*
 * Carries free-form input and output argument strings for a node, comparing and hashing them on
 * top of the base node data.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.NodeData;

public class RawArgumentsNodeData : BaseNodeData
{
    public RawArgumentsNodeData(object source, string rawInputArguments, string rawOutputArguments, NodeDataTypes outputTypes)
        : base(source, outputTypes)
    {
        RawInputArguments = rawInputArguments;
        RawOutputArguments = rawOutputArguments;
    }

    public string RawInputArguments { get; }

    public string RawOutputArguments { get; }

    protected bool Equals(RawArgumentsNodeData other)
    {
        // Both strings compare ordinally, so any difference in case or whitespace makes the nodes
        // unequal; two null strings count as equal.
        return base.Equals(other) && string.Equals(this.RawInputArguments, other.RawInputArguments, System.StringComparison.Ordinal) && string.Equals(this.RawOutputArguments, other.RawOutputArguments, System.StringComparison.Ordinal);
    }

    public override bool Equals(INodeData other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        // The exact runtime type must match, so a subclass instance never equals an instance of
        // this class.
        if (other.GetType() != this.GetType())
            return false;
        return this.Equals((RawArgumentsNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        // Multiplies the base hash by 397 and XORs in the input string's ordinal hash, then
        // repeats the step with the output string; a null string contributes 0.
        return (base.GetHashCode() * 397 
            ^ (this.RawInputArguments != null ? System.StringComparer.Ordinal.GetHashCode(this.RawInputArguments) : 0)) * 397 ^ (this.RawOutputArguments != null ? System.StringComparer.Ordinal.GetHashCode(this.RawOutputArguments) : 0);
    }
}
