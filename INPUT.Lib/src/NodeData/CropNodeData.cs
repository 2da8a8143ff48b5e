/*
 * Describes a crop by an output size plus X and Y offsets kept as strings, on top of the Source
 * and OutputTypes identity from BaseNodeData.
 */
using INPUT.Lib.Settings;

namespace INPUT.Lib.NodeData
{
    public class CropNodeData: BaseNodeData
    {
        public CropNodeData(object source, FfmpegSize size, string x, string y, NodeDataTypes outputTypes) : base(source, outputTypes)
        {
            Size = size;
            X = x;
            Y = y;
        }

        public FfmpegSize Size { get; }
        public string X { get; }
        public string Y { get; }

        protected bool Equals(CropNodeData other)
        {
            // X and Y are compared ordinally, so values that differ only in letter case are
            // unequal.
            return base.Equals(other) && Size.Equals(other.Size) && string.Equals(X, other.X, StringComparison.Ordinal) && string.Equals(Y, other.Y, StringComparison.Ordinal);
        }

        public override bool Equals(INodeData other) {
            // Requires the exact runtime type; a null or differently typed node is unequal.
            return other is not null &&
                   (ReferenceEquals(this, other) ||
                    other.GetType() == GetType() &&
                    Equals((CropNodeData)other));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the base hash of Source and OutputTypes, then folds in each field
                // with the same multiply-by-397 and XOR step.
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ Size.GetHashCode();
                hashCode = (hashCode * 397) ^ (X != null ? X.GetHashCode(StringComparison.Ordinal) : 0);
                hashCode = (hashCode * 397) ^ (Y != null ? Y.GetHashCode(StringComparison.Ordinal) : 0);
                return hashCode;
            }
        }
    }
}
