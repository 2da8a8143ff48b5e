using System.Collections.Generic;
using System.Text;
using Norderio.Ffmpeg.Models;

// ReSharper disable SpecifyStringComparison
// ReSharper disable CommentTypo
// ReSharper disable IdentifierTypo
#pragma warning disable CA1307
#pragma warning disable CA1308

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Base class for filters that convert audio to a visual display of waves.
/// </summary>
public abstract record ShowWavesFilterBase : FilterSpecBase
{
    private readonly MediaTypes inputs;
    private readonly MediaTypes outputs;

    /// <inheritdoc/>
    public override MediaTypes Inputs => this.inputs;

    /// <inheritdoc/>
    public override MediaTypes Outputs => this.outputs;

    /// <summary>
    /// Gets or sets the size of the output frame.
    /// </summary>
    [FilterProperty("size")]
    public Size? Size
    {
        get => this.size;
        init => this.size = value;
    }

    /// <summary>
    /// Gets or sets the colour of the waves.
    /// </summary>
    [FilterProperty("colors")]
    public Color? Color
    {
        get => this.color;
        init => this.color = value;
    }

    private readonly Size? size;
    private readonly Color? color;

    #region System.Object

    /// <summary>
    /// Prints the members of the filter to the specified StringBuilder.
    /// </summary>
    /// <param name="builder">The StringBuilder to which the members will be printed.</param>
    /// <returns><see langword="true"/> if any members were printed; otherwise <see langword="false"/>.</returns>
    protected override bool PrintMembers(StringBuilder builder)
    {
        // The separator goes in only when the base printed something, so the text never starts
        // with a stray comma.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Size = ");
        builder.Append(this.Size.ToString());

        builder.Append(", ");

        builder.Append("Color = ");
        builder.Append(this.Color.ToString());

        // Always true because Size and Color are written even when null; a null Nullable prints as
        // an empty string.
        return true;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append(dw.apz(10583));
        builder.Append(dw.apz(10563));
        // PrintMembers here always returns true, so the padding space before the closing brace is
        // always added.
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    #endregion

    #region System.IEquatable<ShowWavesFilterBase>

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Multiplying the running hash by a constant before each field makes the result depend on
        // field order; the product wraps on overflow in the default unchecked context rather than
        // throwing.
        const int factor = -15211_34295;
        var hash = base.GetHashCode();
        // Inputs and outputs join the hash because Equals compares them too; two instances that
        // compare equal must produce the same hash.
        hash = (hash * factor) + EqualityComparer<MediaTypes>.Default.GetHashCode(this.inputs);
        hash = (hash * factor) + EqualityComparer<MediaTypes>.Default.GetHashCode(this.outputs);
        hash = (hash * factor) + EqualityComparer<Size?>.Default.GetHashCode(this.size);
        hash = (hash * factor) + EqualityComparer<Color?>.Default.GetHashCode(this.color);

        return hash;
    }

    /// <inheritdoc/>
    public virtual bool Equals(ShowWavesFilterBase? other)
    {
        // The cast to object makes this a reference comparison, so a null other returns false
        // through base.Equals before other! is dereferenced; base.Equals also compares
        // EqualityContract, so instances of different derived records are never equal.
        return (object)this == other
            || (base.Equals(other)
                && EqualityComparer<MediaTypes>.Default.Equals(this.inputs, other!.inputs)
                && EqualityComparer<MediaTypes>.Default.Equals(this.outputs, other.outputs)
                && EqualityComparer<Size?>.Default.Equals(this.size, other.size)
                && EqualityComparer<Color?>.Default.Equals(this.color, other.color));
    }

    #endregion

    #region Construction

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesFilterBase"/> class.
    /// </summary>
    protected ShowWavesFilterBase()
    {
        this.inputs = MediaTypes.Audio;
        this.outputs = MediaTypes.Video;
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesFilterBase"/> class as a copy of the
    /// specified instance.
    /// </summary>
    /// <param name="original">
    /// The instance to copy.
    /// </param>
    protected ShowWavesFilterBase(ShowWavesFilterBase original)
        : base(original)
    {
        // Inputs and outputs are copied rather than reset, so a with-expression keeps the source's
        // media types.
        this.inputs = original.inputs;
        this.outputs = original.outputs;
        this.color = original.color;
        this.size = original.size;
    }

    #endregion
}

/// <summary>
/// A filter that converts audio to a picture of its waves.
/// </summary>
public record ShowWavesPicFilter : ShowWavesFilterBase
{
    private readonly string filter;

    /// <inheritdoc/>
    public override string Filter => this.filter;

    #region System.Object

    /// <inheritdoc/>
    protected override bool PrintMembers(StringBuilder builder) =>
        base.PrintMembers(builder);

    #endregion

    #region System.IEquatable<ShowWavesPicFilter>

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        const int factor = -15211_34295;
        // Folds the filter name into the base hash with the same factor, matching the extra field
        // compared in Equals.
        return (base.GetHashCode() * factor) + EqualityComparer<string>.Default.GetHashCode(this.filter);
    }

    /// <inheritdoc/>
    public virtual bool Equals(ShowWavesPicFilter? other)
    {
        return (object)this == other || (base.Equals(other) && EqualityComparer<string>.Default.Equals(this.filter, other!.filter));
    }

    #endregion

    #region Construction

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesPicFilter"/> class as a copy of the
    /// specified instance.
    /// </summary>
    /// <param name="original">
    /// The instance to copy.
    /// </param>
    protected ShowWavesPicFilter(ShowWavesPicFilter original)
        : base(original)
    {
        this.filter = original.filter;
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesPicFilter"/> class.
    /// </summary>
    public ShowWavesPicFilter()
    {
        // The filter name is fixed at construction and copied by the copy constructor, so every
        // instance made through these two constructors shares the same value.
        this.filter = dw.apz(10380);
    }

    #endregion
}

/// <summary>
/// A filter that converts audio to a waves graph.
/// </summary>
public record ShowWavesFilter : ShowWavesFilterBase
{
    /// <summary>
    /// Set through the field initialiser, which the copy constructor does not run; that constructor
    /// assigns the field from the original instead.
    /// </summary>
    private readonly string filter = dw.apz(10464);
    /// <summary>
    /// Defaults to P2P until Mode is set.
    /// </summary>
    private WavesMode mode = WavesMode.P2P;

    /// <inheritdoc/>
    public override string Filter => this.filter;

    /// <summary>
    /// Gets or sets the display mode of individual samples in the graph.
    /// </summary>
    [FilterProperty("mode")]
    public WavesMode Mode
    {
        get => this.mode;
        // Mode has a public setter, unlike Size and Color, so it can change after construction;
        // changing it changes GetHashCode and breaks lookups in any hash set or dictionary that
        // already holds the instance.
        set => this.mode = value;
    }

    #region System.Object

    /// <inheritdoc/>
    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append(dw.apz(10369));
        builder.Append(dw.apz(10481));
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    /// <inheritdoc/>
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Keeps the base fields first so the text reads base members, then Mode.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append(dw.apz(10472));
        builder.Append(this.Mode.ToString());

        return true;
    }

    #endregion

    #region System.IEquatable<ShowWavesFilter>

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        const int factor = -15211_34295;
        var hash = base.GetHashCode();
        hash = (hash * factor) + EqualityComparer<string>.Default.GetHashCode(this.filter);
        // Mode takes part in both the hash and Equals, so two filters that differ only in mode are
        // not equal.
        hash = (hash * factor) + EqualityComparer<WavesMode>.Default.GetHashCode(this.mode);

        return hash;
    }

    /// <inheritdoc/>
    public virtual bool Equals(ShowWavesFilter? other) =>
        (object)this == other
        || (base.Equals(other) && EqualityComparer<string>.Default.Equals(this.filter, other!.filter) && EqualityComparer<WavesMode>.Default.Equals(this.mode, other.mode));

    #endregion

    #region Construction

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesFilter"/> class as a copy of the
    /// specified instance.
    /// </summary>
    /// <param name="original">
    /// The instance to copy.
    /// </param>
    protected ShowWavesFilter(ShowWavesFilter original)
        : base(original)
    {
        this.filter = original.filter;
        // Reads the Mode property rather than the field; both return the same value here.
        this.mode = original.Mode;
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="ShowWavesFilter"/> class.
    /// </summary>
    public ShowWavesFilter()
    {
    }

    #endregion

    /// <summary>
    /// Specifies how to display individual samples in a wave filter.
    /// </summary>
    public enum WavesMode
    {
        /// <summary>
        /// Draw a point for each sample.
        /// </summary>
        [System.ComponentModel.Description("point")]
        Point,

        /// <summary>
        /// Draw a line for each sample.
        /// </summary>
        [System.ComponentModel.Description("line")]
        Line,

        /// <summary>
        /// Draw a line between each sample.
        /// </summary>
        [System.ComponentModel.Description("p2p")]
        P2P,

        /// <summary>
        /// Draw a centered line for each sample.
        /// </summary>
        [System.ComponentModel.Description("cline")]
        Cline,
    }
}
