/*
 * Input node data for one item of a concatenation, adding a file path and an optional inner input
 * node to the shared input data. Equality and hashing extend the base versions with both values.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.FileList;

namespace INPUT.Lib.NodeData;

/// <summary>
///     Used in the node state <see cref="FileList.FileList.ItemsToProcess"/>.
/// </summary>
public class ConcatenateInputNodeData : BaseInputNodeData
{
    /// <summary>
    ///     Used in the node state <see cref="FileList.FileList.ItemsToProcess"/>.
    /// </summary>
    public ConcatenateInputNodeData(object source,
        string name,
        string filePath,
        ForceInputCodec forceInputCodec, double? inputFrameRate,
        NodeDataTypes outputTypes, 
        Metadata nodeMetadata,
        InputNodeState state, string previewImage)
        : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, state, previewImage) =>
            FilePath = filePath;

    /// <summary>
    /// Set by the constructor, while Input can only be given through an object initializer.
    /// </summary>
    public string FilePath { get; init; }

    public IInputNodeData Input { get; init; }

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), FilePath, Input);

    /// <summary>
    /// Uses a type test rather than an exact type match, so an instance of a derived type can
    /// compare equal.
    /// </summary>
    public override bool Equals(INodeData other) => other is ConcatenateInputNodeData dt && Equals(dt);

    protected bool Equals(ConcatenateInputNodeData other)
    {
        return base.Equals(other) &&
               FilePath == other.FilePath &&
               Equals(Input, other.Input);
    }
}
