/*
 * Combines sizes into the smallest size that covers all of them, taking the largest width and the
 * largest height separately: (4,9) and (7,2) give (7,9).
 */
namespace Norderio.Ffmpeg.Models;

public record struct Size(int Width, int Height);

public static class SizeExtensions
{
    public static Size Containing(this IEnumerable<Size> sizes)
    {
        // An empty sequence returns the (0,0) seed.
        var (width, height) = sizes.Aggregate(
            seed: (0, 0),
            func: static (acc, x) => (Math.Max(acc.Item1, x.Width), Math.Max(acc.Item2, x.Height)));

        return new(width, height);
    }
}
