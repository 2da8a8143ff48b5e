/*
 * Describes an ffmpeg pad filter as an immutable record. Width, height, x, y and colour are set
 * through object initializers, and each carries an option name through FilterProperty. The
 * parameterless constructor fixes the filter name "pad" and the video input type. Equality,
 * hashing, printing and the copy constructor are written out by hand over every field, so a new
 * field has to be added to all four to keep with-copies, comparisons and ToString in step.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Norderio.Ffmpeg.Models;

namespace Norderio.Ffmpeg.Filters;

[PublicAPI]
[ExcludeFromCodeCoverage]
public record PadFilter : FilterSpecBase
{
    /// <summary>
    /// Shared preset that leaves width and height unset and centres the input in the padded frame;
    /// with a 1920-wide output and a 1280-wide input, x evaluates to (1920-1280)/2 = 320.
    /// </summary>
    public static PadFilter Centered { get; } = new()
    {
        X = "(ow-iw)/2",
        Y = "(oh-ih)/2"
    };
    
    /// <summary>
    /// Only the constructors assign these two, so a with-copy keeps video input and the name "pad".
    /// </summary>
    private readonly MediaTypes mediaType;
    private readonly string filter;
    private readonly string? width;
    private readonly string? height;
    private readonly string? x;
    private readonly string? y;
    private readonly Color? backgroundColor;
    
    protected override Type EqualityContract => typeof(PadFilter);

    /// <summary>
    /// SetsRequiredMembers lets callers write new() with an initializer without the compiler
    /// demanding the base type's required members.
    /// </summary>
    [SetsRequiredMembers]
    public PadFilter()
    {
        mediaType = MediaTypes.Video;
        filter = "pad";
    }
    
    public override MediaTypes Inputs => mediaType;
    public override string? Filter => filter;
    
    [FilterProperty("w")]
    public string? Width
    {
        get => width;
        init => width = value;
    }

    [FilterProperty("h")]
    public string? Height
    {
        get => height;
        init => height = value;
    }

    [FilterProperty("x")]
    public string? X
    {
        get => x;
        init => x = value;
    }

    [FilterProperty("y")]
    public string? Y
    {
        get => y;
        init => y = value;
    }

    /// <summary>
    /// Specify the colour of the padded area. The syntax of this option is described in
    /// “Color Syntax” in the ffmpeg-utils manual.
    /// </summary>
    [FilterProperty("color")]
    public Color? BackgroundColor
    {
        get => backgroundColor;
        init => backgroundColor = value;
    }

    /// <summary>
    /// An unset property prints nothing after its label, e.g. "Width = , Height = ", and returning
    /// true makes the caller add a space before the closing brace.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        
        builder.Append("Width = ");
        builder.Append(Width);
        
        builder.Append(", Height = ");
        builder.Append(Height);
        
        builder.Append(", X = ");
        builder.Append(X);

        builder.Append(", Y = ");
        builder.Append(Y);
        
        builder.Append(", BackgroundColor = ");
        builder.Append(BackgroundColor?.ToString());
        
        return true;
    }

    public override int GetHashCode()
    {
        // Each field is folded in by multiplying the running value by -1521134295 and adding its
        // hash; in an unchecked context the product wraps on overflow instead of throwing.
        int hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(mediaType);
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter);
        hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(width);
        hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(height);
        hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(x);
        hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(y);
        hashCode = hashCode * -1521134295 + EqualityComparer<Color?>.Default.GetHashCode(backgroundColor);
        return hashCode;
    }

    public virtual bool Equals(PadFilter? other)
    {
        // The fields of other are read only after base.Equals has returned true.
        if ((object)this == other)
        {
            return true;
        }

        return base.Equals(other)
               && EqualityComparer<MediaTypes>.Default.Equals(mediaType, other.mediaType)
               && EqualityComparer<string>.Default.Equals(filter, other.filter)
               && EqualityComparer<string?>.Default.Equals(width, other.width)
               && EqualityComparer<string?>.Default.Equals(height, other.height)
               && EqualityComparer<string?>.Default.Equals(x, other.x)
               && EqualityComparer<string?>.Default.Equals(y, other.y)
               && EqualityComparer<Color?>.Default.Equals(backgroundColor, other.backgroundColor);
    }

    /// <summary>
    /// A with expression runs this constructor to copy every field, and its initializer then
    /// overwrites only the properties it names.
    /// </summary>
    protected PadFilter(PadFilter original) : base(original)
    {
        mediaType = original.mediaType;
        filter = original.filter;
        width = original.width;
        height = original.height;
        x = original.x;
        y = original.y;
        backgroundColor = original.backgroundColor;
    }
}
