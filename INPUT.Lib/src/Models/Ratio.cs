/*
 * Holds a numerator/denominator pair of decimals, built from two decimals, from a Rational's Num
 * and Den, or by Parse from text. The multiply and divide operators scale a long or double by the
 * ratio and always round the result to six decimal places.
 */
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.Models;

public sealed class Ratio
{
    public Ratio(decimal numerator, decimal denominator)
    {
        Numerator = numerator;
        Denominator = denominator;
    }

    public Ratio(Rational avRational)
    {
        Numerator = avRational.Num;
        Denominator = avRational.Den;
    }

    public decimal Numerator { get; }

    public decimal Denominator { get; }

    public static Ratio? Parse(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Accepts '/', ',' or ':' as the separator, so "16:9" and "30000/1001" both parse.
        // Anything not splitting into exactly two parts returns null.
        var parts = value.Split('/', ',', ':');

        if (parts.Length != 2)
        {
            return null;
        }

        // Both parts must parse with the current culture's number format, and the denominator must
        // be positive. A zero or negative numerator is accepted.
        if (decimal.TryParse(parts[0], out var num) && decimal.TryParse(parts[1], out var den) && den > decimal.Zero)
        {
            return new Ratio(num, den);
        }

        return null;
    }

    /// <summary>
    /// Forwards to the long-first overload and rounds again, which leaves the already rounded value
    /// unchanged.
    /// </summary>
    public static decimal operator *(Ratio ratio, long value) => decimal.Round(value * ratio, 6);

    public static decimal operator *(long value, Ratio ratio)
    {
        ArgumentNullException.ThrowIfNull(ratio);
        // Multiplies before dividing. For example, 100 * (1/3) gives 100/3, rounded to 33.333333.
        return decimal.Round(value * ratio.Numerator / ratio.Denominator, 6);
    }

    public static decimal operator *(double value, Ratio ratio)
    {
        ArgumentNullException.ThrowIfNull(ratio);
        // Convert.ToDecimal throws OverflowException for NaN, infinity or a double beyond the
        // decimal range.
        var ratioValue = Convert.ToDecimal(ratio.Numerator) / Convert.ToDecimal(ratio.Denominator);
        return decimal.Round(Convert.ToDecimal(value) * ratioValue, 6);
    }

    public static decimal operator *(Ratio ratio, double value) => decimal.Round(value * ratio, 6);

    public static decimal operator /(double value, Ratio ratio)
    {
        ArgumentNullException.ThrowIfNull(ratio);
        // Divides by multiplying with the inverted ratio, so 10 / (1/4) becomes 10 * 4/1 = 40. A
        // zero numerator makes the inverted denominator zero, and the decimal division then
        // throws.
        return decimal.Round(value * new Ratio(ratio.Denominator, ratio.Numerator), 6);
    }
    
    /// <summary>
    /// Computes 1/value in double first, so a value of 0 yields infinity and the decimal conversion
    /// throws.
    /// </summary>
    public static decimal operator /(Ratio ratio, double value) => decimal.Round((1 / value) * ratio, 6);

    private bool Equals(Ratio other)
    {
        // Compares raw parts, not reduced fractions, so 1/2 and 2/4 are unequal.
        return Numerator == other.Numerator && Denominator == other.Denominator;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((Ratio)obj);
    }

    public override int GetHashCode()
    {
        return (Numerator.GetHashCode() * 397) ^ Denominator.GetHashCode();
    }
}
