using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Norderio.Ffmpeg.Filters;

#pragma warning disable 1591
/// <summary>
/// The <c>setpts</c> filter which changes presentation timestamps (PTS).
/// </summary>
public abstract record SetPtsFilter : FilterSpecBase
{
    /// <summary>
    /// Backing field for Expression; the copy constructor copies it directly so `with` expressions
    /// keep the expression.
    /// </summary>
    private readonly string expression;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetPtsFilter"/> class based on the other specified instance.
    /// </summary>
    /// <param name="original">
    /// A <see cref="SetPtsFilter"/> instance to copy.
    /// </param>
    protected SetPtsFilter(SetPtsFilter original)
        : base(original)
    {
        expression = original.expression;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="SetPtsFilter"/> class from being created.
    /// </summary>
    protected SetPtsFilter()
    {
    }

    /// <summary>
    /// Gets a new instance of the <c>setpts</c> filter for use in a video chain.
    /// </summary>
    public static SetPtsFilter Video => new VideoSetPtsFilter();

    /// <summary>
    /// Gets a new instance of the <c>asetpts</c> filter for use in an audio chain.
    /// </summary>
    public static SetPtsFilter Audio => new AudioSetPtsFilter();

    /// <summary>
    /// Gets the expression to apply.
    /// </summary>
    [FilterProperty("expr")]
    public string Expression
    {
        get => expression;
        init => expression = value;
    }

    /// <inheritdoc />
    protected override IEnumerable<string> Arguments()
    {
        // A null expression yields no arguments at all, while an empty string is still yielded as
        // one argument.
        if (Expression != null)
        {
            yield return Expression;
        }
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(SetPtsFilter));
        builder.Append(" { ");
        // PrintMembers always returns true here, so a space always separates the last member from
        // the closing brace.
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
        // A comma goes in only when the base printed members, so there is no leading separator.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append(nameof(Expression));
        builder.Append(" = ");
        builder.Append(Expression);

        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Mixes the base hash with the expression hash, so filters that are equal under Equals
        // also hash alike.
        return (base.GetHashCode() * -1521134295) + EqualityComparer<string>.Default.GetHashCode(expression);
    }

    /// <inheritdoc />
    public virtual bool Equals(SetPtsFilter other)
    {
        // The reference check short-circuits before any field comparison.
        return this == (object)other || (base.Equals(other) && EqualityComparer<string>.Default.Equals(expression, other.expression));
    }

    /// <summary>
    /// The <c>setpts</c> filter for video streams.
    /// </summary>
    private record VideoSetPtsFilter : SetPtsFilter
    {
        /// <summary>
        /// Media type and filter name are fixed per subtype, so the audio and video variants differ
        /// only through these overrides.
        /// </summary>
        public override MediaTypes Inputs { get; } = MediaTypes.Video;

        public override string Filter { get; } = "setpts";

        /// <inheritdoc />
        protected override bool PrintMembers(StringBuilder builder)
        {
            // Only delegates, so both variants print just the members the base type prints.
            return base.PrintMembers(builder);
        }
    }

    /// <summary>
    /// The <c>asetpts</c> filter for audio streams.
    /// </summary>
    private record AudioSetPtsFilter : SetPtsFilter
    {
        public override MediaTypes Inputs { get; } = MediaTypes.Audio;

        public override string Filter { get; } = "asetpts";

        /// <inheritdoc />
        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }
    }
}
