/*
 * Describes a rotation by an angle plus horizontal and vertical flips, with equality and hashing
 * over these and the base data.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.NodeData;

public class RotateNodeData : BaseNodeData
{
    /// <summary>
    /// In this constructor outputTypes comes before rotateAngle, unlike the order in which the
    /// properties are assigned and declared.
    /// </summary>
    public RotateNodeData(object source, bool horizontalFlip, bool verticalFlip, NodeDataTypes outputTypes, double rotateAngle)
        : base(source, outputTypes)
    {
        this.RotateAngle = rotateAngle;
        this.HorizontalFlip = horizontalFlip;
        this.VerticalFlip = verticalFlip;
    }

    public double RotateAngle { get; }

    public bool HorizontalFlip { get; }

    public bool VerticalFlip { get; }

    protected bool Equals(RotateNodeData other)
    {
        // double.Equals, unlike ==, treats two NaN angles as equal, which keeps Equals consistent
        // with the hash of NaN.
        if (base.Equals(other) && this.RotateAngle.Equals(other.RotateAngle) && this.HorizontalFlip == other.HorizontalFlip)
            return this.VerticalFlip == other.VerticalFlip;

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
        return this.Equals((RotateNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        // The hash is built with HashCode.Combine, which is seeded per process, so its value is
        // not stable across runs.
        return System.HashCode.Combine(base.GetHashCode(), this.RotateAngle, this.HorizontalFlip, this.VerticalFlip);
    }
}
