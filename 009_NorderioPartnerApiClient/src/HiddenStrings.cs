using System;
using System.IO;

// Helpers of the obfuscated string lookups of this assembly. The hidden string table itself is not part of
// the source: kj.axh throws, and StringTable (compiled in from 003_Users/src/Br.g.cs, used only by ShareApi)
// finds no table resource.

/// <summary>
/// The lookup the models call; its table is not part of the source.
/// </summary>
internal static class kj
{
    public static string axh(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// StringTable's decryptor, which stands in 003_Users/src/cg.cs as ResourceDecryptor.Decrypt.
/// </summary>
internal static class cg
{
    public static MemoryStream pb(Stream stream) => ResourceDecryptor.Decrypt(stream);
}

/// <summary>
/// The inflate step ResourceDecryptor.Decrypt calls for compressed input. It serves only the hidden string
/// table, so it decodes nothing.
/// </summary>
internal static class cc
{
    public static void nk(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The buffered copy Crypt.DecryptStream uses for streamed input.
/// </summary>
internal static class StreamUtils
{
    public static void CopyBuffered(Stream source, Stream destination) => source.CopyTo(destination, 81920);
}

/// <summary>
/// The lookup ShareApi.4 calls; its table is not part of the source.
/// </summary>
internal static class EncodedStrings
{
    public static string Get(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}
