using System;
using System.IO;

// Helpers of the obfuscated string lookups of this assembly. The hidden string table itself is not part of
// the source: kj.axh and EncodedStrings.Get throw, and so does cg.pb, the decryptor of StringTable (compiled in
// from Norderio.Partner.Api.Client.Users/src/Br.g.cs, used only by ShareApi).

/// <summary>
/// The lookup the models call; its table is not part of the source.
/// </summary>
internal static class kj
{
    public static string axh(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// StringTable's decryptor; it decodes nothing.
/// </summary>
internal static class cg
{
    public static MemoryStream pb(Stream stream) => throw new NotSupportedException("the hidden string table is not part of the source");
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
/// The step Crypt.DecryptStream, a decryptor of hidden resources, takes when the header's second flag is set;
/// it decodes nothing.
/// </summary>
internal static class StreamUtils
{
    public static void CopyBuffered(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The lookup ShareApi.SecureLink calls; its table is not part of the source.
/// </summary>
internal static class EncodedStrings
{
    public static string Get(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}
