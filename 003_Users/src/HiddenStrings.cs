using System.IO;

// The helpers StringTable (Br.g.cs) and ResourceDecryptor (cg.cs) call under their obfuscated names,
// joined to the code that stands under other names. The string table resource itself is not part of the
// source, so StringTable.Get throws at run time.

/// <summary>
/// StringTable's decryptor: ResourceDecryptor.Decrypt in cg.cs.
/// </summary>
internal static class cg
{
    public static MemoryStream pb(Stream stream) => ResourceDecryptor.Decrypt(stream);
}

/// <summary>
/// ResourceDecryptor's inflate step: DeflateDecoder.CopyInflated (011_Eforms/src/DeflateDecoder.cs).
/// </summary>
internal static class cc
{
    public static void nk(Stream source, Stream destination) => DeflateDecoder.CopyInflated(source, destination);
}
