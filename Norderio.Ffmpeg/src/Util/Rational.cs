/*
 * Holds a numerator and denominator in the shape of AVRational. Arithmetic, inversion,
 * nearest-value and gcd go through libavutil, while ordering is computed here by 64-bit
 * cross-multiplication. ToTimeSpan and ToLong convert timestamps in this time base to and from
 * TimeSpan ticks, and fall back to Constants.DefaultTimeBase when Den is zero. Equality compares
 * the fields, so 1/2 and 2/4 are unequal even though CompareTo returns 0.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;
using Norderio.Ffmpeg.native.avutil;

// ReSharper disable InconsistentNaming

namespace Norderio.Ffmpeg.Util;

public readonly struct Rational : IComparable<Rational>, IEquatable<Rational>
{
    private readonly int _num;

    private readonly int _den;

    public Rational(int Num, int Den)
    {
        this._num = Num;
        this._den = Den;
    }

    public int Num
    {
        readonly get => _num;
        init => _num = value;
    }

    public int Den
    {
        readonly get => _den;
        init => _den = value;
    }

    /// <summary>
    /// av_d2q finds a bounded approximation, so the double may not come back exactly.
    /// </summary>
    public static implicit operator Rational(double value) => (Rational)C.av_d2q(value, 1_200_000);
    public static implicit operator double(Rational r) => C.av_q2d((AVRational)r);

    public static implicit operator Rational((int Num, int Den) value) => new Rational
    {
        Num = value.Num,
        Den = value.Den
    };

    public static implicit operator (int Num, int Den)(Rational value) => (value.Num, value.Den);

    public static Rational operator +(Rational a, Rational b) => (Rational)C.av_add_q((AVRational)a, (AVRational)b);
    public static Rational operator -(Rational a, Rational b) => (Rational)C.av_sub_q((AVRational)a, (AVRational)b);
    public static Rational operator *(Rational a, Rational b) => (Rational)C.av_mul_q((AVRational)a, (AVRational)b);
    public static Rational operator /(Rational a, Rational b) => (Rational)C.av_div_q((AVRational)a, (AVRational)b);

    public static Rational operator ~(Rational r)
        => (Rational)C.av_inv_q((AVRational)r);

    public static bool operator <(Rational left, Rational right)
        => left.CompareTo(right) < 0;

    public static bool operator <=(Rational left, Rational right)
        => left.CompareTo(right) <= 0;

    public static bool operator >(Rational left, Rational right)
        => left.CompareTo(right) > 0;

    public static bool operator >=(Rational left, Rational right)
        => left.CompareTo(right) >= 0;

    public void Deconstruct(out int num, out int den)
    {
        num = Num;
        den = Den;
    }

    public int CompareTo(Rational other)
    {
        // The products are taken in long, so no single int-by-int product can overflow.
        var num = (long)Num * other.Den - (long)other.Num * Den;
        if (num != 0)
            return (int)((num ^ Den ^ other.Den) >> 63) | 1;

        if (other.Den != 0 && Den != 0)
            return 0;

        // Here at least one denominator is zero. Two nonzero numerators then compare by sign, so
        // 1/0 against -1/0 gives 0 - (-1) = 1.
        if (Num != 0 && other.Num != 0)
            return (Num >> 31) - (other.Num >> 31);

        // Any other pair, such as one involving 0/0, returns int.MinValue, which the < and <=
        // operators read as less.
        return int.MinValue;
    }

    [JsonIgnore] public Rational Inverse => (Rational)C.av_inv_q((AVRational)this);

    public override string ToString()
        => $"{Num}/{Den}";

    /// <summary>
    /// Returns whichever candidate lies nearer to this value; when both are equally near, the
    /// left one is returned.
    /// </summary>
    public Rational Nearer(Rational left, Rational right) =>
        C.av_nearer_q((AVRational)this, (AVRational)left, (AVRational)right) < 0 ? right : left;

    public Rational GreatestCommon(Rational other, int maxDenominator, Rational fallback) =>
        (Rational)C.av_gcd_q((AVRational)this, (AVRational)other, maxDenominator, (AVRational)fallback);

    /// <summary>
    /// It multiplies before dividing, so truncation happens only once. With time base 1/90000, pts
    /// 180000 gives 10000000 * 180000 * 1 / 90000 = 20000000 ticks, which is two seconds.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TimeSpan? ToTimeSpan(long pts)
        => pts == Constants.NoPtsValue
            ? null
            : new TimeSpan(TimeSpan.TicksPerSecond * pts * (Den != 0 ? this : Constants.DefaultTimeBase).Num /
                           (Den != 0 ? this : Constants.DefaultTimeBase).Den);

    /// <summary>
    /// The inverse of ToTimeSpan, truncating toward zero: two seconds in 1/90000 gives 20000000 *
    /// 90000 / (10000000 * 1) = 180000. A time base with Num 0 and a nonzero Den makes the divisor
    /// zero and throws DivideByZeroException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public long ToLong(TimeSpan timeSpan)
    {
        var q = this;
        return timeSpan.Ticks * (q.Den != 0 ? q : Constants.DefaultTimeBase).Den /
               (TimeSpan.TicksPerSecond * (q.Den != 0 ? q : Constants.DefaultTimeBase).Num);
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append($"{nameof(Num)} = ");
        builder.Append($"{Num}");
        builder.Append($", {nameof(Den)} = ");
        builder.Append($"{Den}");
        builder.Append($", {nameof(Inverse)} = ");
        builder.Append($"{Inverse}");
        return true;
    }

    public static bool operator !=(Rational left, Rational right) => !(left == right);

    public static bool operator ==(Rational left, Rational right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<int>.Default.GetHashCode(_num) * -1521134295 +
                                         EqualityComparer<int>.Default.GetHashCode(_den);

    public override bool Equals(object? obj)
        => obj is Rational rational && Equals(rational);

    public bool Equals(Rational other)
        => EqualityComparer<int>.Default.Equals(_num, other._num) &&
           EqualityComparer<int>.Default.Equals(_den, other._den);
}
