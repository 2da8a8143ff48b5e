/*
 * Groups several file inputs under one input node. Equality and hashing extend the base with the
 * list of files, and equality compares that list in order.
 */
using INPUT.Lib.FileList;

namespace INPUT.Lib.NodeData;

public class FileGroupInputNodeData(object source, string name, ForceInputCodec forceInputCodec, double? inputFrameRate, NodeDataTypes outputTypes, Metadata nodeMetadata, IList<BaseFileInputNodeData> files, InputNodeState state, string? previewImage = default) : BaseInputNodeData(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, state, previewImage)
{
    /// <summary>
    /// Holds the same list object that was passed in. Later changes through the caller's reference
    /// show up here and affect Equals and GetHashCode.
    /// </summary>
    public IList<BaseFileInputNodeData> Files { get; } = files;

    protected bool Equals(FileGroupInputNodeData other)
    {
        return base.Equals(other) && Files.SequenceEqual(other.Files);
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

        return Equals((FileGroupInputNodeData)other);
    }

    public override int GetHashCode()
    {
        // The fold is 1 ^ (h1*397) ^ (h2*397) ^ …, and XOR ignores order. Files hashing to 2 and 3
        // give 1 ^ 794 ^ 1191 in either order, and an empty list gives 1. This stays consistent
        // with the order-sensitive SequenceEqual, because sequence-equal lists always hash alike.
        return base.GetHashCode() ^ Files.Aggregate(1, (curValue, x) => (x.GetHashCode() * 397) ^ curValue);
    }
}
