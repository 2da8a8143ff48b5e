namespace Norderio.Ffmpeg.Codec;

/// <summary>
/// Provides generic access to decoders.
/// </summary>
/// <remarks>
/// This class cannot be inherited.
/// </remarks>
public static class Decoders
{
    /// <summary>
    /// Gets the H264 decoder.
    /// </summary>
    /// <value>
    /// Returns the H264 <see cref="Codec" />.
    /// </value>
    public static Codec H264 => Codec.Decoder( CodecId.H264 );
}
