/*
 * Describes the blackdetect video filter as an immutable record with three tunable options, and
 * tracks black segments across decoded frames. The FilterProperty attributes map each option to
 * its filter option name. IsBlackFrame is a stateless step function: the caller keeps the returned
 * flag and passes it back with the next frame. Equality, hashing, printing and the copy
 * constructor all cover the private inputs and filter fields as well as the three options.
 */
using System.Text;

using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

public record BlackDetectFilter : FilterSpecBase
{
    private readonly MediaTypes inputs = MediaTypes.Video;
    private readonly string filter = "blackdetect";
    private readonly double amount = 0.98;
    private readonly TimeSpan minimumDuration = TimeSpan.FromSeconds(2);
    private readonly double threshold = 0.10;

    protected override Type EqualityContract => typeof(BlackDetectFilter);
    public override MediaTypes Inputs => inputs;
    public override string Filter => filter;

    /// <summary>
    /// Option name picture_black_ratio_th, default 0.98.
    /// </summary>
    [FilterProperty("picture_black_ratio_th")]
    public double Amount
    {
        get => amount;
        init => amount = value;
    }

    /// <summary>
    /// Option name black_min_duration, default two seconds.
    /// </summary>
    [FilterProperty("black_min_duration")]
    public TimeSpan MinimumDuration
    {
        get => minimumDuration;
        init => minimumDuration = value;
    }

    /// <summary>
    /// Option name pixel_black_th, default 0.10.
    /// </summary>
    [FilterProperty("pixel_black_th")]
    public double Threshold
    {
        get => threshold;
        init => threshold = value;
    }

    /// <summary>
    /// The result for one frame becomes hasBlackStarted for the next. For example, starting from
    /// false, a frame with lavfi.black_start returns true, plain frames keep returning true, and a
    /// frame with lavfi.black_end returns false. A black_start key seen while already started, or a
    /// black_end key seen while not started, leaves the flag unchanged.
    /// </summary>
    public static bool IsBlackFrame(in Frame frame, bool hasBlackStarted)
    {
        if (!hasBlackStarted && frame.Metadata.ContainsKey("lavfi.black_start")) return true;
        if (hasBlackStarted && frame.Metadata.ContainsKey("lavfi.black_end")) return false;
        return hasBlackStarted;
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("Amount = ");
        builder.Append(Amount);
        builder.Append(", MinimumDuration = ");
        builder.Append(MinimumDuration);
        builder.Append(", Threshold = ");
        builder.Append(Threshold);
        return true;
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        // Folds each field into the base hash with the same multiplier. Unchecked lets the product
        // wrap instead of throwing in a checked context.
        hash = unchecked(hash * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs));
        hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter));
        hash = unchecked(hash * -1521134295 + EqualityComparer<double>.Default.GetHashCode(amount));
        hash = unchecked(hash * -1521134295 + EqualityComparer<TimeSpan>.Default.GetHashCode(minimumDuration));
        hash = unchecked(hash * -1521134295 + EqualityComparer<double>.Default.GetHashCode(threshold));
        return hash;
    }

    public virtual bool Equals(BlackDetectFilter? other)
    {
        // Because && binds tighter than ||, the same reference returns true at once. Otherwise the
        // base check and all five fields must match.
        return ReferenceEquals(this, other) || base.Equals(other)
            && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs)
            && EqualityComparer<string>.Default.Equals(filter, other.filter)
            && EqualityComparer<double>.Default.Equals(amount, other.amount)
            && EqualityComparer<TimeSpan>.Default.Equals(minimumDuration, other.minimumDuration)
            && EqualityComparer<double>.Default.Equals(threshold, other.threshold);
    }

    /// <summary>
    /// Used by `with` expressions, so a copy keeps every field, including the readonly inputs and
    /// filter.
    /// </summary>
    protected BlackDetectFilter(BlackDetectFilter original) : base(original)
    {
        inputs = original.inputs;
        filter = original.filter;
        amount = original.amount;
        minimumDuration = original.minimumDuration;
        threshold = original.threshold;
    }
}
