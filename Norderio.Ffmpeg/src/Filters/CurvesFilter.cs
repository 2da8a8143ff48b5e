/*
 * Describes a curves filter for video that sets only the master curve through two points, rounded
 * and formatted into one argument string. Record equality, hashing, printing and cloning each take
 * the base part first, then the input type, filter name and both points, so filters with equal
 * points compare equal and hash alike.
 */
using System.Text;

using Norderio.Ffmpeg.Models;

namespace Norderio.Ffmpeg.Filters;

// ref: https://ffmpeg.org/ffmpeg-filters.html#curves
public record CurvesFilter : FilterSpecBase
{
    readonly MediaTypes inputs = MediaTypes.Video;
    readonly string filter = "curves";
    /// <summary>
    /// Record equality compares this contract, so an instance of a base or sibling filter type
    /// never equals a CurvesFilter, even with matching fields.
    /// </summary>
    protected override Type EqualityContract => typeof(CurvesFilter);

    public override MediaTypes Inputs => inputs;
    public override string Filter => filter;
    /// <summary>
    /// The defaults 0,0 and 1,1 give the identity line, formatted as master='0/0 1/1'.
    /// </summary>
    public Point MasterLow { get; init; } = new(0, 0);
    public Point MasterHigh { get; init; } = new(1, 1);

    protected override IEnumerable<string> Arguments()
    {
        // Invariant formatting keeps '.' as the decimal separator under any culture; for example,
        // a low point of 0.1234567,0 gives master='0.123457/0 1/1'.
        yield return FormattableString.Invariant($"master='{Round(MasterLow.X)}/{Round(MasterLow.Y)} {Round(MasterHigh.X)}/{Round(MasterHigh.Y)}'");
    }

    static double Round(double value) => Math.Round(value, 6);

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append("CurvesFilter");
        stringBuilder.Append(" { ");

        // PrintMembers here always returns true, so a space always comes before the closing brace.
        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append($"{nameof(MasterLow)} = ");
        builder.Append(MasterLow.ToString());

        builder.Append($", {nameof(MasterHigh)} = ");
        builder.Append(MasterHigh.ToString());

        return true;
    }

    public override int GetHashCode()
        => (((base.GetHashCode() * -1521134295
            + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(filter)) * -1521134295
            + EqualityComparer<Point>.Default.GetHashCode(MasterLow)) * -1521134295
            + EqualityComparer<Point>.Default.GetHashCode(MasterHigh);

    public virtual bool Equals(CurvesFilter? other)
        => (object)this == other || (base.Equals(other)
            && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs)
            && EqualityComparer<string>.Default.Equals(filter, other.filter)
            && EqualityComparer<Point>.Default.Equals(MasterLow, other.MasterLow)
            && EqualityComparer<Point>.Default.Equals(MasterHigh, other.MasterHigh));

    /// <summary>
    /// A with expression clones through this constructor, which also copies the readonly fields
    /// because nothing can set them afterwards.
    /// </summary>
    protected CurvesFilter(CurvesFilter original) : base(original)
    {
        MasterHigh = original.MasterHigh;
        inputs = original.inputs;
        filter = original.filter;
        MasterLow = original.MasterLow;
    }
}
