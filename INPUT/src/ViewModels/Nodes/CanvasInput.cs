/*
 * A canvas input that adds a location and size to an ordered input and shows both in the record's
 * string form.
 */
using System.Text;
using System.Windows;

using Norderio.Ffmpeg.Models;

using Point = System.Windows.Point;
using Size = Norderio.Ffmpeg.Models.Size;

namespace INPUT.ViewModels.Nodes;

public record CanvasInput : OrderedInput
{
    public Point Location { get; init; }
    public Size Size { get; init; }

    /// <summary>
    /// The separator is added only when the base printed members, so the output has no leading
    /// comma.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append(nameof(Location));
        builder.Append(" = ");
        builder.Append(Location);

        builder.Append(", ");
        builder.Append(nameof(Size));
        builder.Append(" = ");
        builder.Append(Size);

        return true;
    }
}
