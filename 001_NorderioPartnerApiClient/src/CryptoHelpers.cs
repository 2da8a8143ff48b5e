using System.IO;
using System.IO.Compression;

internal static class CryptoHelpers
{
    /// <summary>
    /// Inflates the raw DEFLATE data of <paramref name="source"/> into <paramref name="destination"/>.
    /// </summary>
    public static void mj(Stream source, Stream destination)
    {
        using DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress, leaveOpen: true);
        inflater.CopyTo(destination);
    }
}
