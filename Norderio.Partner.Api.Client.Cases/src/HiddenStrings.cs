using System;
using System.IO;

// Helpers of the obfuscated string lookups of this assembly. The hidden string table itself is not part of
// the source: jg.ard throws. StreamDecoder (ClientUtils.cs) is the table's decryptor; nothing calls it, and its
// inflate step jq.asy throws too.

/// <summary>
/// The lookup the API pieces and models call; its table is not part of the source.
/// </summary>
internal static class jg
{
    public static string ard(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The inflate step StreamDecoder.Decode calls for compressed input; it decodes nothing.
/// </summary>
internal static class jq
{
    public static void asy(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}
