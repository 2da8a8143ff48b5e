using System.Runtime.InteropServices;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Codec;

/// <summary>
///     Provides extension methods for <see cref="CodecId" />.
/// </summary>
public static class Extensions
{
    /// <summary>
    ///     Gets the assigned name of the <see cref="CodecId" />.
    /// </summary>
    /// <param name="codecId">
    ///     The <see cref="CodecId" />.
    /// </param>
    /// <returns>
    ///     The assigned name of the <see cref="CodecId" />.
    /// </returns>
    public static unsafe string GetName( this CodecId codecId )
    {
        // avcodec_get_name returns a pointer owned by the native library, so the string is copied
        // out here and nothing is freed.
        string? name = Marshal.PtrToStringUTF8( ( IntPtr )native.avcodec.C.avcodec_get_name( ( native.avcodec.AVCodecID )codecId ) );

        // PtrToStringUTF8 yields null only for a null pointer; callers always get a non-null
        // string.
        if ( name is null )
        {
            name = string.Empty;
        }

        return name;
    }

    /// <summary>
    ///     Gets the number of bits per sample of the raw audio format.
    /// </summary>
    /// <param name="codecId">
    ///     The <see cref="CodecId" />.
    /// </param>
    /// <returns>
    ///     The number of bits per sample.
    /// </returns>
    public static int GetBitsPerSample( this CodecId codecId ) => native.avcodec.C.av_get_bits_per_sample( ( native.avcodec.AVCodecID )codecId );
}
