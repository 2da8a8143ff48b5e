/*
 * Gathers per-input SAR strings, frame sizes and frame rates. Its derived values report a common
 * target only when the inputs differ. The pad size is the largest width and the largest height,
 * the frame rate is the highest rate, and the SAR flag is true when the SAR strings differ unless
 * set explicitly.
 */
using System.Drawing;

namespace INPUT.Lib.Models;

public class ProcessedInputsData
{
    public List<string> SarValues { get; } = new();
    public List<Size> InputSizes { get; } = new();
    public List<double> InputFrameRates { get; } = new();
    private bool? _SetSar;

    public Size? PadInputSize
    {
        get
        {
            // Returns null for no inputs or identical sizes. Width and height are maxed
            // separately, so 1920x800 and 1440x1080 give 1920x1080.
            if (InputSizes.Distinct().Count() <= 1)
            {
                return null;
            }

            return new(
                InputSizes.Max(x => x.Width),
                InputSizes.Max(x => x.Height));
        }
    }

    public double? FramesPerSecond
    {
        get
        {
            // Returns null when there are no rates or only one distinct rate. For example, 25 and
            // 29.97 give 29.97.
            if (InputFrameRates.Distinct().Count() <= 1)
            {
                return null;
            }
            
            return InputFrameRates.Max();
        }
    }

    public bool SetSar
    {
        // An explicitly set value wins. While nothing has been set, two or more distinct SAR
        // strings turn the flag on.
        get => _SetSar ?? SarValues.Distinct().Count() > 1;
        set => _SetSar = value;
    }

    protected bool Equals(ProcessedInputsData other)
    {
        // Compares the explicit flag (not the derived one) and both lists element by element, in
        // order.
        return _SetSar == other._SetSar && SarValues.SequenceEqual(other.SarValues) && InputSizes.SequenceEqual(other.InputSizes);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ProcessedInputsData)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Folds each list from a seed of 1 with multiply-and-XOR, so reordering either list
            // changes the hash.
            return (SarValues.Aggregate(1, (curValue, x) => (x.GetHashCode(StringComparison.Ordinal) * 397) ^ curValue) * 397) ^ InputSizes.Aggregate(1, (curValue, x) => (x.GetHashCode() * 397) ^ curValue);
        }
    }
}
