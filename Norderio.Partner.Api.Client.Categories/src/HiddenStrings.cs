using System;
using System.IO;

// The helper AesStreamDecryptor calls under its obfuscated name. It serves only the hidden resources, which are
// not part of the source: it throws.

/// <summary>
/// AesStreamDecryptor's inflate step; it decodes nothing.
/// </summary>
internal static class StreamHelper
{
    public static void ei(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}
