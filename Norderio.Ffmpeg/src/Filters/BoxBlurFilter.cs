/*
 * Describes the boxblur video filter as an immutable record whose only tunable option is the luma
 * radius. The value is exposed under the filter option name luma_radius, and it takes part in
 * equality, hashing, printing and copying together with the fixed inputs and filter fields.
 */
using System.Text;

namespace Norderio.Ffmpeg.Filters;

public record BoxBlurFilter : FilterSpecBase
{
    /// <summary>
    /// Public so callers can compare a configured radius against the default, or reset to it.
    /// </summary>
    public const int DefaultLumaRadius = 2;

    private readonly MediaTypes inputs = MediaTypes.Video;
    private readonly string filter = "boxblur";
    private readonly int lumaRadius = DefaultLumaRadius;

    protected override Type EqualityContract => typeof(BoxBlurFilter);
    public override MediaTypes Inputs => inputs;
    public override string Filter => filter;

    /// <summary>
    /// Serialized as luma_radius. The record accepts any int value.
    /// </summary>
    [FilterProperty("luma_radius")]
    public int LumaRadius
    {
        get => lumaRadius;
        init => lumaRadius = value;
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("LumaRadius = ");
        builder.Append(LumaRadius);
        return true;
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = unchecked(hash * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs));
        hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter));
        // Hash combines the base hash, inputs, filter name and radius in that order.
        hash = unchecked(hash * -1521134295 + EqualityComparer<int>.Default.GetHashCode(lumaRadius));
        return hash;
    }

    public virtual bool Equals(BoxBlurFilter? other)
    {
        // && binds tighter than ||, so after the reference check, the base check and all three
        // fields must match.
        return ReferenceEquals(this, other) || base.Equals(other)
            && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs)
            && EqualityComparer<string>.Default.Equals(filter, other.filter)
            && EqualityComparer<int>.Default.Equals(lumaRadius, other.lumaRadius);
    }

    /// <summary>
    /// Copy constructor used by `with` expressions. It carries over the radius and the fixed
    /// fields.
    /// </summary>
    protected BoxBlurFilter(BoxBlurFilter original) : base(original)
    {
        inputs = original.inputs;
        filter = original.filter;
        lumaRadius = original.lumaRadius;
    }
}
