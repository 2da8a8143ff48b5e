using System;
using System.IO;

// The helpers ResourceStrings (ResourceStrings.cs) and AesStreamDecryptor (Core.cs) call under their obfuscated names. They
// serve only the hidden string table, which is not part of the source: each throws.

/// <summary>
/// ResourceStrings' decryptor; it decodes nothing.
/// </summary>
internal static class o
{
    public static MemoryStream db(Stream stream) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// AesStreamDecryptor's inflate step; it decodes nothing.
/// </summary>
internal static class DeflateDecoder
{
    public static void Decompress(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}
