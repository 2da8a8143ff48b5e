/*
 * Describes a decimate node by a single Threshold value on top of BaseNodeData, and publishes
 * fixed limits as public constants.
 */
using System.ComponentModel.DataAnnotations;

namespace INPUT.Lib.NodeData;

public class DecimateNodeData : BaseNodeData
{
    /// <summary>
    /// Evaluated at compile time as a decimal, giving exactly 0.33 with no floating-point rounding.
    /// </summary>
    public const decimal MaxFrac = 33 / 100M;  // 33%
    public const decimal MinFrac = 1;

    public const int MaxHigh = 640 + 128;  // 768
    public const int MinHigh = 64;  // 64
    public const int MaxLow = 320;  // 320
    public const int MinLow = 64;  // 64 min,

    public DecimateNodeData(object source, double threshold, NodeDataTypes outputTypes) : base(source, outputTypes) =>
            Threshold = threshold;

    /// <summary>
    /// Range is metadata for validators only; the constructor stores any value without checking it.
    /// </summary>
    [Range(0, 100)]
    public double Threshold { get; }

    protected bool Equals(DecimateNodeData other)
    {
        // Threshold uses double.Equals, so NaN compares equal to NaN here.
        return base.Equals(other) && Threshold.Equals(other.Threshold);
    }

    public override bool Equals(INodeData other) {
        return other is not null &&
               (ReferenceEquals(this, other) ||
                other.GetType() == GetType() &&
                Equals((DecimateNodeData)other));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ Threshold.GetHashCode();
            return hashCode;
        }
    }
}
