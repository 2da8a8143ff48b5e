namespace INPUT.Lib.NodeData;

/// <summary>
/// Useful for Camera Match output nodes.
/// </summary>
public class CameraMatchOutputNodeData: INodeData
{
    /// <summary>
    /// Useful for Camera Match output nodes.
    /// </summary>
    public CameraMatchOutputNodeData(object source)
    {
        Source = source;
    }

    /// <inheritdoc />
    protected bool Equals(CameraMatchOutputNodeData other)
    {
        return Equals(Source, other.Source);
    }

    /// <summary>
    /// Routes through Equals(object) so the exact type check applies when called through INodeData.
    /// </summary>
    public bool Equals(INodeData other) { return Equals((object)other); }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is not null &&
               (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() &&
                Equals((CameraMatchOutputNodeData)obj));
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Two nodes are equal exactly when their sources are equal, so hashing only the source is
        // enough.
        return Source == null ? 0 : Source.GetHashCode();
    }

    public object Source { get; }
}
