/*
 * Native numerator/denominator pair that converts implicitly to and from the managed Rational,
 * copying both integers field by field in each direction.
 */
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// <para>rational number numerator/denominator</para>
/// </summary>
internal struct AVRational
{
    /// <summary>
    /// <para>Numerator</para>
    /// </summary>
    public int num;

    /// <summary>
    /// <para>Denominator</para>
    /// </summary>
    public int den;

    public static implicit operator Rational(AVRational value)
        => new(value.num, value.den);

    public static implicit operator AVRational(Rational value)
        => new()
        {
            num = value.Num,
            den = value.Den
        };
}
