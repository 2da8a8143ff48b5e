/*
 * Picks a value from an allowed set held in a span.
 */
namespace Norderio.Ffmpeg.Extensions
{
    public static class SpanMixins
    {
        public static T CoerceTo<T>(this ReadOnlySpan<T> values, T source) where T : unmanaged
        {
            // An empty span places no restriction, so the source passes through.
            if (values.IsEmpty)
            {
                return source;
            }

            var comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < values.Length; i++)
            {
                if (comparer.Equals(values[i], source))
                {
                    return source;
                }
            }

            // An unlisted value maps to the first entry, so values {44100, 48000} turn 22050 into
            // 44100.
            return values[0];
        }
    }
}
