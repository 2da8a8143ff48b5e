using System.Collections;

namespace INPUT.Lib.Extensions;

public static class MathMixins
{
    /// <returns>linear value from min to max based on percentage</returns>
    public static decimal GetLinerValue(decimal min, decimal max, decimal percentage)
    {
        // For example, min 10, max 20 and percentage 0.25 give 12.5. The percentage is not
        // clamped, so values outside 0..1 extrapolate past the range.
        return min + (max - min) * percentage;
    }


    /// <summary>
    /// This assumes min &lt;= max. If min &gt; max, the result is max.
    /// </summary>
    public static T Clamp<T>(
        this T value,
        T min,
        T max
    ) where T : IComparable
        => Min(max, Max(value, min));

    /// <summary>
    ///     Returns the larger of the two <see cref="IComparable" /> values, optionally using the specified comparator. In the
    ///     event of a tie, this value will be returned.
    /// </summary>
    /// <typeparam name="T">The numeric types of the two values.</typeparam>
    /// <param name="val1">The first value to compare.</param>
    /// <param name="val2">The second value to compare.</param>
    /// <param name="comparer">
    ///     The mechanism used to compare the two values. If <see langword="null" />, the <see cref="Comparer" /> will be
    ///     used.
    /// </param>
    /// <returns>The larger of the two values, or <paramref name="val1" /> if they are considered equal by the comparer.</returns>
    public static T Max<T>
        (T val1, T val2
            , IComparer? comparer = null)
        where T : IComparable
    {
        // Both values are boxed and compared with the invariant-culture comparer, which matters
        // for strings.
        comparer ??= Comparer.DefaultInvariant;
        if (comparer.Compare(val1!, val2!) >= 0) return val1;

        return val2;
    }

    /// <summary>
    ///     Returns the smaller of the two <see cref="IComparable" /> values, optionally using the specified comparator.
    ///     If the two are considered equal by <paramref name="comparer" />, <paramref name="val1" /> will be returned.
    /// </summary>
    /// <typeparam name="T">The numeric types of the two values.</typeparam>
    /// <param name="val1">The first value to compare.</param>
    /// <param name="val2">The second value to compare.</param>
    /// <param name="comparer">
    ///     The mechanism used to compare the two values. If <see langword="null" />, the <see cref="Comparer" /> will be
    ///     used.
    /// </param>
    /// <returns>The smaller of the two values, or <paramref name="val1" /> if they are considered equal by the comparer.</returns>
    public static T Min<T>
        (T val1, T val2
            , IComparer? comparer = null)
        where T : IComparable
    {
        comparer ??= Comparer.DefaultInvariant;
        // On a tie val1 is returned, which is why Clamp passes max first.
        if (comparer.Compare(val1!, val2!) <= 0) return val1;

        return val2;
    }
}
