/*
 * Carries a blur amount and the object that produced it, implementing INodeData directly rather
 * than through a base class.
 */
namespace INPUT.Lib.NodeData;

public class BlurNodeData : INodeData
{
    public BlurNodeData(int blur, object source)
    {
        Blur = blur;
        Source = source;
    }

    public int Blur { get; }

    public object Source { get; }

    /// <inheritdoc />
    protected bool Equals(BlurNodeData other)
    {
        return Blur == other.Blur &&
               Equals(Source, other.Source);
    }

    /// <summary>
    /// Routes through Equals(object), so only instances of exactly the same runtime type with equal
    /// Blur and Source compare equal.
    /// </summary>
    public bool Equals(INodeData other) { return Equals((object)other); }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is not null &&
               (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() &&
                Equals((BlurNodeData)obj));
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return Blur * 397 ^ (Source == null ? 0 : Source.GetHashCode());
    }
}
