using System;

namespace INPUT.Lib.Extensions;

public static class ComparableMixins
{
    /// <summary>
    /// Ensures that value is between minimum and maximum.
    /// </summary>
    /// <typeparam name="T">The type of value</typeparam>
    /// <param name="value">The value to ensure is between minimum and maximum</param>
    /// <param name="minimum">The minimum value</param>
    /// <param name="maximum">The maximum value</param>
    /// <returns>Returns <paramref name="maximum"/> if value is greater than <paramref name="maximum"/>.
    /// Returns <paramref name="minimum"/> if value is less than <paramref name="minimum"/>.
    /// Otherwise, returns <paramref name="value"/>.</returns>
    /// <exception cref="ArgumentException">Thrown if <paramref name="minimum"/> is greater than <paramref name="maximum"/>.</exception>
    public static T Between<T>(this T value, T minimum, T maximum)
        where T : IComparable
    {
        // A range of one value (minimum equal to maximum) is accepted; only a reversed range
        // throws.
        if (minimum.CompareTo(maximum) > 0)
        {
            throw new ArgumentException("Minimum must be less than the maximum");
        }
        // value must not be null, since CompareTo is called on it. Example: 15.Between(0, 10)
        // gives 10; -3 gives 0.
        if (value.CompareTo(minimum) < 0)
        {
            return minimum;
        }
        if (value.CompareTo(maximum) > 0)
        {
            return maximum;
        }
        return value;
    }
}
