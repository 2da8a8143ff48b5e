// Stand-in for the LibHeifSharp package (not served here): only the members INPUT.Lib uses.
// LibHeifSharp wraps the native libheif decoder, which this stand-in does not carry: opening a
// file throws, so HEIC input reports a parse error instead of an image.
namespace LibHeifSharp;

public enum HeifChroma
{
    InterleavedRgb24,
    InterleavedRgba32,
    InterleavedRgb48BE,
    InterleavedRgb48LE,
    InterleavedRgba64BE,
    InterleavedRgba64LE,
}

public enum HeifChannel
{
    Interleaved,
}

public enum HeifColorspace
{
    Rgb,
}

public sealed class HeifDecodingOptions
{
    public bool ConvertHdrToEightBit { get; set; }
}

public sealed class HeifContext : IDisposable
{
    public HeifContext(string path)
        => throw new NotSupportedException("The native libheif decoder is not part of this build.");

    public HeifImageHandle GetPrimaryImageHandle() => throw new NotSupportedException();

    public void Dispose() { }
}

public sealed class HeifImageHandle : IDisposable
{
    private HeifImageHandle() { }

    public bool HasAlphaChannel { get; }

    public int BitDepth { get; }

    public HeifImage Decode(HeifColorspace colorspace, HeifChroma chroma, HeifDecodingOptions options)
        => throw new NotSupportedException();

    public void Dispose() { }
}

public sealed class HeifImage : IDisposable
{
    private HeifImage() { }

    public int Width { get; }

    public int Height { get; }

    public bool IsPremultipliedAlpha { get; }

    public HeifPlaneData GetPlane(HeifChannel channel) => throw new NotSupportedException();

    public void Dispose() { }
}

public sealed class HeifPlaneData
{
    private HeifPlaneData() { }

    public IntPtr Scan0 { get; }

    public int Stride { get; }

    public int Width { get; }

    public int Height { get; }
}
