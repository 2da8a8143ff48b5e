using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

#pragma warning disable 1591
/// <summary>
/// The <c>setsar</c> filter which changes sample aspect ratio.
/// </summary>
public record SetSarFilter : FilterSpecBase
{
    private readonly string sampleAspectRatio;

    public override MediaTypes Inputs { get; } = MediaTypes.Video;

    public override string Filter { get; } = "setsar";

    /// <summary>
    /// Initializes a new instance of the <see cref="SetSarFilter"/> class.
    /// </summary>
    /// <param name="sar">
    /// The sample aspect ratio.
    /// </param>
    public SetSarFilter(string sar)
    {
        // Goes through the init accessor; any string, including null, is stored as given.
        Sar = sar;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SetSarFilter"/> class based on another instance.
    /// </summary>
    /// <param name="original">
    /// A <see cref="SetSarFilter"/> instance to copy.
    /// </param>
    protected SetSarFilter(SetSarFilter original) : base(original)
    {
        // Inputs and Filter are get-only auto-properties, so the copy constructor has to copy them
        // explicitly for `with` expressions to carry them over.
        Inputs = original.Inputs;
        sampleAspectRatio = original.sampleAspectRatio;
        Filter = original.Filter;
    }

    /// <summary>
    /// Gets the sample aspect ratio.
    /// </summary>
    [FilterProperty("sar")]
    public string Sar
    {
        get => sampleAspectRatio;
        init => sampleAspectRatio = value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(SetSarFilter));
        builder.Append(" { ");
        // PrintMembers always returns true, so the output has the form "SetSarFilter { ... Sar =
        // value }" with a space before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append(nameof(Sar));
        builder.Append(" = ");
        builder.Append(Sar);

        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Combines the base hash with Inputs, Filter and the ratio, the same fields Equals
        // compares, so equal filters hash alike.
        return ((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(Inputs)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Filter)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(sampleAspectRatio);
    }

    /// <inheritdoc />
    public virtual bool Equals(SetSarFilter other)
    {
        // The reference check short-circuits; otherwise every field must match, including the
        // media type and filter name.
        return this == (object)other || (base.Equals(other) && EqualityComparer<MediaTypes>.Default.Equals(Inputs, other.Inputs) && EqualityComparer<string>.Default.Equals(Filter, other.Filter) && EqualityComparer<string>.Default.Equals(sampleAspectRatio, other.sampleAspectRatio));
    }
}
