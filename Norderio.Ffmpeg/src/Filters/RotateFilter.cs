/*
 * Describes an ffmpeg rotate filter as an immutable record. Arguments builds the whole option
 * string from Angle and the two flip flags instead of exposing tagged properties. The constructor
 * fixes the filter name "rotate" and the video input type. Equality, hashing, printing and copying
 * are written out by hand over every field.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

[PublicAPI]
[ExcludeFromCodeCoverage]
public record RotateFilter : FilterSpecBase
{
    /// <summary>
    /// Only the constructors assign these two, so a with-copy keeps video input and the name
    /// "rotate".
    /// </summary>
    private readonly MediaTypes mediaType;
    private readonly string filter;
    private readonly double angle;
    private readonly bool horizontalFlip;
    private readonly bool verticalFlip;
    
    protected override Type EqualityContract => typeof(RotateFilter);

    [SetsRequiredMembers]
    public RotateFilter()
    {
        mediaType = MediaTypes.Video;
        filter = "rotate";
    }
    
    public override MediaTypes Inputs => mediaType;
    public override string? Filter => filter;

    /// <summary>
    /// Produces a single argument string, e.g. an angle of 0.5 gives
    /// "angle=0.5:ow=rotw(0.5):oh=roth(0.5)", so the output size follows the rotated
    /// bounds.
    /// </summary>
    protected override IEnumerable<string> Arguments()
    {
        // Invariant formatting keeps '.' as the decimal separator, so 0.5 is never written as
        // "0,5" under a comma culture, where ffmpeg would read the comma as a filter separator.
        string baseArgs = FormattableString.Invariant($"angle={Angle}");
        string overrideArgs = FormattableString.Invariant($"ow=rotw({Angle}):oh=roth({Angle})");
        
        // The output size is always overridden with rotw/roth of the same angle, so the frame
        // grows to hold the rotated image instead of clipping its corners.
        baseArgs +=  ":" + overrideArgs;
        
        // Each flag adds its own segment after the size options; with both false the string ends
        // at oh=roth(...).
        if (HorizontalFlip)
        {
            baseArgs += FormattableString.Invariant($": hflip=1");
        }

        if (VerticalFlip)
        {
            baseArgs += FormattableString.Invariant($": vflip=1");
        }

        // Only one element is yielded, so the whole option list travels as a single argument.
        yield return baseArgs;
    }

    public double Angle
    {
        get => angle;
        init => angle = value;
    }

    public bool HorizontalFlip
    {
        get => horizontalFlip;
        init => horizontalFlip = value;
    }

    public bool VerticalFlip
    {
        get => verticalFlip;
        init => verticalFlip = value;
    }

    /// <summary>
    /// When the base prints nothing, the result reads "RotateFilter { Angle = 0.5, HorizontalFlip =
    /// False, VerticalFlip = False }"; because PrintMembers returns true here, a space always comes
    /// before the closing brace.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(nameof(RotateFilter));
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {

        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        
        builder.Append("Angle = ");
        builder.Append(Angle);
        
        builder.Append(", HorizontalFlip = ");
        builder.Append(HorizontalFlip);
        
        builder.Append(", VerticalFlip = ");
        builder.Append(VerticalFlip);

        return true;
    }

    public override int GetHashCode()
    {
        // Uses the same multiply-and-add fold as Equals' field list, so two equal instances
        // produce the same hash.
        int hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(mediaType);
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter);
        hashCode = hashCode * -1521134295 + EqualityComparer<double>.Default.GetHashCode(angle);
        hashCode = hashCode * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(horizontalFlip);
        hashCode = hashCode * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(verticalFlip);
        return hashCode;
    }

    public virtual bool Equals(RotateFilter? other)
    {
        if ((object)this == other)
        {
            return true;
        }

        // The fields of other are read only after base.Equals has returned true.
        return base.Equals(other)
               && EqualityComparer<MediaTypes>.Default.Equals(mediaType, other.mediaType)
               && EqualityComparer<string>.Default.Equals(filter, other.filter)
               && EqualityComparer<double>.Default.Equals(angle, other.angle)
               && EqualityComparer<bool>.Default.Equals(horizontalFlip, other.horizontalFlip)
               && EqualityComparer<bool>.Default.Equals(verticalFlip, other.verticalFlip);
    }

    /// <summary>
    /// A with expression runs this constructor to copy every field, and its initializer then
    /// overwrites only the properties it names.
    /// </summary>
    protected RotateFilter(RotateFilter original) : base(original)
    {
        mediaType = original.mediaType;
        filter = original.filter;
        angle = original.angle;
        horizontalFlip = original.horizontalFlip;
        verticalFlip = original.verticalFlip;
    }
}
