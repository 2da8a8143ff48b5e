/*
 * Describes a padding step as a target FfmpegSize plus X and Y position strings; equality and
 * hashing add these, and a ShowSettings flag, to the base node data.
 */
using INPUT.Lib.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using System.ComponentModel.DataAnnotations;

namespace INPUT.Lib.NodeData;

public class PadNodeData : BaseNodeData
{
    public PadNodeData(object source, INPUT.Lib.Settings.FfmpegSize size, string x, string y, NodeDataTypes outputTypes)
        : base(source, outputTypes)
    {
        // Set to true for every PadNodeData; it is still compared and hashed like the other
        // fields.
        ShowSettings = true;
        Size = size;
        X = x;
        Y = y;
    }

    public bool ShowSettings { get; }
    
    [AllowUnset]
    [UpdatesPreviewImage]
    public INPUT.Lib.Settings.FfmpegSize Size { get; }
    
    /// <summary>
    /// Required is the DataAnnotations attribute, which by default fails validation for null, empty
    /// or whitespace-only strings.
    /// </summary>
    [Required]
    public string X { get; }

    [Required]
    public string Y { get; }

    protected bool Equals(PadNodeData other)
    {
        // Checks the base fields first, then ShowSettings, then Size through its own Equals, then
        // the two position strings compared ordinally.
        if (base.Equals(other) && this.ShowSettings == other.ShowSettings && this.Size.Equals(other.Size) && string.Equals(this.X, other.X, System.StringComparison.Ordinal))
            return string.Equals(this.Y, other.Y, System.StringComparison.Ordinal);

        return false;
    }

    public override bool Equals(INodeData other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        // After this exact-type check the cast to PadNodeData cannot fail.
        if (other.GetType() != this.GetType())
            return false;
        return this.Equals((PadNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        // Combines the base hash with ShowSettings, Size, X and Y by multiplying by 397 and
        // XOR-ing at each step; a null string contributes 0.
        return (((base.GetHashCode() * 397 ^ this.ShowSettings.GetHashCode()) * 397
            ^ this.Size.GetHashCode()) * 397
            ^ (this.X != null ? System.StringComparer.Ordinal.GetHashCode(this.X) : 0)) * 397
            ^ (this.Y != null ? System.StringComparer.Ordinal.GetHashCode(this.Y) : 0);
    }
}
