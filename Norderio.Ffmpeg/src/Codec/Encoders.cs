namespace Norderio.Ffmpeg.Codec;

/// <summary>
/// Provides generic access to encoders.
/// </summary>
/// <remarks>
/// This class cannot be inherited.
/// </remarks>
public static class Encoders
{
    /// <summary>
    /// Gets the BMP encoder.
    /// </summary>
    /// <value>
    /// Returns the BMP <see cref="Codec" />.
    /// </value>
    public static Codec Bmp => Codec.Encoder( CodecId.Bmp );

    /// <summary>
    /// Gets the H264 encoder.
    /// </summary>
    /// <value>
    /// Returns the H264 <see cref="Codec" />.
    /// </value>
    public static Codec H264 => Codec.Encoder( CodecId.H264 );

    /// <summary>
    /// Gets the PNG encoder.
    /// </summary>
    /// <value>
    /// Returns the PNG <see cref="Codec" />.
    /// </value>
    public static Codec Png => Codec.Encoder( CodecId.Png );
}
