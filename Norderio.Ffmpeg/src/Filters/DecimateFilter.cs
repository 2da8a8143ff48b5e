/*
 * Describes the mpdecimate filter for video, whose three optional settings carry the
 * FilterProperty names hi, lo and frac instead of being formatted by an Arguments override.
 * Equality, hashing, printing and cloning each cover the base part plus the input type, filter
 * name and the three settings, so an unset value matches only another unset value.
 */
using System.Text;

namespace Norderio.Ffmpeg.Filters;

// ref: https://ffmpeg.org/ffmpeg-filters.html#mpdecimate
public record DecimateFilter : FilterSpecBase
{
    readonly MediaTypes inputs = MediaTypes.Video;
    readonly string filter = "mpdecimate";
    protected override Type EqualityContract => typeof(DecimateFilter);

    public override MediaTypes Inputs => inputs;
    public override string Filter => filter;

    /// <summary>
    /// Null means the setting was never given.
    /// </summary>
    [FilterProperty("hi")]
    public int? HighThreshold { get; init; }


    [FilterProperty("lo")]
    public int? LowThreshold { get; init; }

    [FilterProperty("frac")]
    public decimal? Frac { get; init; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append("DecimateFilter");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append($"{nameof(HighThreshold)} = ");
        // StringBuilder appends nothing for a null string, so unset values print as, for example,
        // HighThreshold = , LowThreshold = 64, Frac = 0.33.
        builder.Append(HighThreshold?.ToString());

        builder.Append($", {nameof(LowThreshold)} = ");
        builder.Append(LowThreshold?.ToString());

        builder.Append($", {nameof(Frac)} = ");
        builder.Append(Frac?.ToString());

        return true;
    }

    /// <summary>
    /// Each value's hash is folded into the running total by multiplying by the same constant and
    /// adding, starting with the base hash and following the order in which Equals compares the
    /// values.
    /// </summary>
    public override int GetHashCode()
        => ((((base.GetHashCode() * -1521134295
            + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(filter)) * -1521134295
            + EqualityComparer<int?>.Default.GetHashCode(HighThreshold)) * -1521134295
            + EqualityComparer<int?>.Default.GetHashCode(LowThreshold)) * -1521134295
            + EqualityComparer<decimal?>.Default.GetHashCode(Frac);

    /// <summary>
    /// The same instance returns true at once; otherwise the base comparison runs before any field
    /// is compared.
    /// </summary>
    public virtual bool Equals(DecimateFilter? other)
      => (object)this == other || (base.Equals(other)
          && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs)
          && EqualityComparer<string>.Default.Equals(filter, other.filter)
          && EqualityComparer<int?>.Default.Equals(HighThreshold, other.HighThreshold)
          && EqualityComparer<int?>.Default.Equals(LowThreshold, other.LowThreshold)
          && EqualityComparer<decimal?>.Default.Equals(Frac, other.Frac));

    /// <summary>
    /// A with expression clones through this constructor, which also copies the readonly fields
    /// because nothing can set them afterwards.
    /// </summary>
    protected DecimateFilter(DecimateFilter original) : base(original)
    {
        HighThreshold = original.HighThreshold;
        inputs = original.inputs;
        Frac = original.Frac;
        filter = original.filter;
        LowThreshold = original.LowThreshold;
    }
}
