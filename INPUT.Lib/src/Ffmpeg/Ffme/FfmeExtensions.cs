using Norderio.Ffmpeg;
using INPUT.Lib.Models;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Ffmpeg.Ffme;

public static class FfmeExtensions
{
    public static byte[] HexToBytes(this string hexString)
    {
        if (hexString.Length % 2 != 0)
        {
            throw new ArgumentException(
                "The binary key cannot have an odd number of digits: " + hexString);
        }

        byte[] result = new byte[hexString.Length / 2];
        for (int i = 0; i < result.Length; i++)
        {
            string oneByte = hexString.Substring(i * 2, 2);
            result[i] = byte.Parse(oneByte, System.Globalization.NumberStyles.HexNumber,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        return result;
    }

#if NET48 || NET6_0

#else
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
#endif
    public static TimeSpan ToTimeSpan(this long pts, Ratio timeBase)
    {
        if (pts == Constants.NoPtsValue) return TimeSpan.MinValue;
        return TimeSpan.FromTicks(timeBase.Denominator == decimal.Zero
            ? Convert.ToInt64(10000000L * pts / Constants.DefaultTimeBase.Den)
            : Convert.ToInt64(10000000L * pts * timeBase.Numerator / timeBase.Denominator));
    }

    public static long ToLong(this TimeSpan ts, Ratio timeBase)
    {
        return Convert.ToInt64(ts.TotalSeconds / timeBase);
    }
}
