/*
 * Describes a concatenation over an ordered list of input nodes that consumes every input and
 * requires them processed. Its stream types are taken from the first input only.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

/// <summary>
///     Used for ordering files in a
///     <see cref="FilterComplexArguments.ConsumeInputsConcatenating" /> operation.
/// </summary>
public class ConcatenateNodeData(object source, NodeDataTypes outputTypes, IEnumerable<INodeData> files)
    : OrderedConsumingNodeData(source, outputTypes, files), IConsumeAllInputs, INeedProcessedInputs, IHaveStreamTypes
{
    /// <summary>
    /// A null or empty FileList, or a first item without IHaveStreamTypes, yields an empty
    /// sequence; otherwise the first item's types are copied into a new list.
    /// </summary>
    public IEnumerable<StreamTypes> StreamTypes => FileList is { Count: >= 1 } ? FileList[0] is IHaveStreamTypes model ? model.StreamTypes.ToList() : Array.Empty<StreamTypes>() : Array.Empty<StreamTypes>();

    public bool MaintainGapDateTime { get; set; }

    public bool HoldGapFrames { get; set; }

    bool INeedProcessedInputs.ProcessInputs => true;


    protected bool Equals(ConcatenateNodeData other)
    {
        // SequenceEqual makes order matter, so the same files in a different order are unequal;
        // HoldGapFrames is not compared.
        return base.Equals(other) && FileList.SequenceEqual(other.FileList) &&
               MaintainGapDateTime.Equals(other.MaintainGapDateTime);
    }

    public override bool Equals(INodeData other)
    {
        return other is not null &&
               (ReferenceEquals(this, other) ||
                other.GetType() == GetType() &&
                Equals((ConcatenateNodeData)other));
    }

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(base.GetHashCode());
        hashCode.Add(MaintainGapDateTime);
        // Adds files in order, matching the order-sensitive comparison in Equals.
        for (var i = 0; i < FileList.Count; i++)
        {
            hashCode.Add(FileList[i]);
        }

        return hashCode.ToHashCode();
    }
}
