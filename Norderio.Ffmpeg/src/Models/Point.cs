/*
 * Stores a two-dimensional double coordinate and prints it as "Point { ... }", adding a space
 * before the closing brace only when PrintMembers wrote members.
 */
using System.Text;

namespace Norderio.Ffmpeg.Models;

public record struct Point(double X, double Y)
{
    public override readonly string ToString()
    {
        var builder = new StringBuilder();

        builder.Append("Point");
        builder.Append(" { ");

        if (PrintMembers(builder))
            builder.Append(" ");

        builder.Append('}');

        return builder.ToString();
    }
}
