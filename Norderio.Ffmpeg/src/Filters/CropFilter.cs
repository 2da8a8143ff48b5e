/*
 * Describes a video-only crop with four string options, each tied by FilterProperty to a crop
 * option name.
 */
using System.Text;

namespace Norderio.Ffmpeg.Filters;

public record CropFilter : FilterSpecBase
{
    public override MediaTypes Inputs => MediaTypes.Video;

    public override string Filter => "crop";

    [FilterProperty("x")]
    public string X { get; init; }

    [FilterProperty("y")]
    public string Y { get; init; }

    [FilterProperty("out_w")]
    public string Width { get; init; }

    [FilterProperty("out_h")]
    public string Height { get; init; }

    /// <summary>
    /// Extends the record's printed form with the four crop values, written in declaration order
    /// after any base members.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("X = ");
        builder.Append(X);
        builder.Append(", ");
        builder.Append("Y = ");
        builder.Append(Y);
        builder.Append(", ");
        builder.Append("Width = ");
        builder.Append(Width);
        builder.Append(", ");
        builder.Append("Height = ");
        builder.Append(Height);
        return true;
    }
}
