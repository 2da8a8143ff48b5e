using System;
using System.IO;

// The helpers StringTable (Br.g.cs) and ResourceDecryptor (cg.cs) call under their obfuscated names. They serve
// only the hidden string table, which is not part of the source: each throws.

/// <summary>
/// StringTable's decryptor; it decodes nothing.
/// </summary>
internal static class cg
{
    public static MemoryStream pb(Stream stream) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// ResourceDecryptor's inflate step; it decodes nothing.
/// </summary>
internal static class cc
{
    public static void nk(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}
