/*
 * Describes a deinterlace node by its DeinterlaceOption mode, on top of the Source and OutputTypes
 * identity from BaseNodeData.
 */
namespace INPUT.Lib.NodeData;

public class DeinterlaceNodeData : BaseNodeData
{
    public DeinterlaceNodeData(object source, NodeDataTypes outputTypes, DeinterlaceOption mode) : base(source,
        outputTypes) =>
            Mode = mode;

    public DeinterlaceOption Mode { get; }

    protected bool Equals(DeinterlaceNodeData other) =>
        base.Equals(other) && Mode == other.Mode;

    /// <summary>
    /// Routes through Equals(object), which demands the exact runtime type before comparing base
    /// fields and Mode.
    /// </summary>
    public override bool Equals(INodeData other) => Equals((object)other);

    public override bool Equals(object obj)
    {
        return obj is not null &&
               (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() &&
                Equals((DeinterlaceNodeData)obj));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = base.GetHashCode();
            // Folds in the enum's underlying integer value.
            hashCode = (hashCode * 397) ^ (int)Mode;
            return hashCode;
        }
    }
}
