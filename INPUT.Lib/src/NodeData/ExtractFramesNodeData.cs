/*
 * Describes frame extraction by a frame selection type plus optional every-Nth and maximum-count
 * limits, on top of the BaseNodeData identity.
 */
namespace INPUT.Lib.NodeData;

public class ExtractFramesNodeData : BaseNodeData
{
    public ExtractFramesNodeData(object source,
        SelectFrameType frameType,
        int? everyNthFrame,
        int? maximumFrames,
        NodeDataTypes outputTypes) : base(source, outputTypes)
    {
        FrameType = frameType;
        EveryNthFrame = everyNthFrame;
        MaximumFrames = maximumFrames;
    }

    public SelectFrameType FrameType { get; }

    public int? EveryNthFrame { get; }

    public int? MaximumFrames { get; }

    protected bool Equals(ExtractFramesNodeData other)
    {
        // Lifted == on int?: two nulls are equal, while null against any number, even 0, is
        // unequal.
        return base.Equals(other) && FrameType == other.FrameType && EveryNthFrame == other.EveryNthFrame &&
               MaximumFrames == other.MaximumFrames;
    }

    public override bool Equals(INodeData other)
    {
        return other is not null &&
               (ReferenceEquals(this, other) ||
                other.GetType() == GetType() &&
                Equals((ExtractFramesNodeData)other));
    }

    /// <summary>
    /// HashCode.Combine accepts the nullable values directly, so equal nodes, nulls included, hash
    /// equally.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), FrameType, EveryNthFrame, MaximumFrames);
}
