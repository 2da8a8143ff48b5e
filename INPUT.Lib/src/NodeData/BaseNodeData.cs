namespace INPUT.Lib.NodeData;

/// <summary>
///     <inheritdoc cref="INodeData" />
/// </summary>
/// <remarks>Inherit from this class if you have no additional nodes overriding this node.</remarks>
public abstract class BaseNodeData: INodeData
{
    /// <summary>
    ///     <inheritdoc cref="INodeData" />
    /// </summary>
    /// <remarks>If you have no other nodes overriding this node, inherit from <see cref="BaseNodeData" />.</remarks>
    protected BaseNodeData(object source, NodeDataTypes outputTypes)
    {
        Source = source;
        OutputTypes = outputTypes;
    }

    /// <summary>
    ///     The object which produced this <see cref="INodeData" />.
    /// </summary>
    public object Source { get; }

    /// <summary>
    ///     <inheritdoc cref="INodeData.OutputTypes" />
    /// </summary>
    /// <remarks><see cref="OutputTypes" /> <b>cannot</b> be <see cref="NodeDataTypes.None" />.</remarks>
    public NodeDataTypes OutputTypes { get; }

    /// <summary>
    /// Shared by subclasses, which add their own fields on top of source and output types.
    /// </summary>
    protected bool Equals(BaseNodeData other)
    {
        return Equals(Source, other.Source) &&
               OutputTypes == other.OutputTypes;
    }

    public override bool Equals(object obj)
    {
        return obj is not null &&
               (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() &&
                Equals((INodeData)obj));
    }

    public override int GetHashCode()
    {
        // Combines the source hash with the output type flags. Example: a source hash of 2 with
        // OutputTypes 1 gives 2 * 397 ^ 1 = 795.
        return (Source == null ? 0 : Source.GetHashCode()) * 397 ^ (int)OutputTypes;
    }

    public abstract bool Equals(INodeData other);
}
