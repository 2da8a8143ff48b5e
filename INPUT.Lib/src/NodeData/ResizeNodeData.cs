/*
 * Describes a resize step by its target size and interpolation method, with an optional init-only
 * flag for keeping the aspect ratio.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;

namespace INPUT.Lib.NodeData;

public class ResizeNodeData : BaseNodeData
{
    public ResizeNodeData(object source, INPUT.Lib.Settings.FfmpegSize size, INPUT.Lib.Settings.InterpolationMethod interpolationMethod, NodeDataTypes outputTypes)
        : base(source, outputTypes)
    {
        Size = size;
        InterpolationMethod = interpolationMethod;
    }

    public INPUT.Lib.Settings.FfmpegSize Size { get; }

    public INPUT.Lib.Settings.InterpolationMethod InterpolationMethod { get; }

    public bool? MaintainAspectRatio { get; init; }

    protected bool Equals(ResizeNodeData other)
    {
        // Equality uses the base data, Size through its own Equals, and InterpolationMethod.
        if (base.Equals(other) && this.Size.Equals(other.Size))
            return this.InterpolationMethod == other.InterpolationMethod;

        return false;
    }

    public override bool Equals(INodeData other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        // The exact runtime type must match, so the cast below cannot fail.
        if (other.GetType() != this.GetType())
            return false;
        return this.Equals((ResizeNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        // HashCode.Combine is seeded per process, so these hashes differ between runs and must not
        // be persisted.
        return System.HashCode.Combine(base.GetHashCode(), this.Size, this.InterpolationMethod);
    }
}
