using System;
using System.IO;

internal static class CryptoHelpers
{
    /// <summary>
    /// The inflate step StreamDecryptor.DecryptStream calls for compressed input. StreamDecryptor is the
    /// obfuscator's helper for hidden resources, so this decodes nothing.
    /// </summary>
    public static void mj(Stream source, Stream destination) => throw new NotSupportedException("the hidden string table is not part of the source");
}
