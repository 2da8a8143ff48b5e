/*
 * Decodes a framed stream into a new MemoryStream: two flag bytes, a length-prefixed metadata
 * block unmasked by a repeating 4-byte XOR, then a payload that is AES-decrypted or copied as is.
 * DecryptStream reads the header, takes the IV and key from the metadata, and picks the copy
 * routine by the second flag.
 */
using System.IO;
using System.Security.Cryptography;

internal class Crypt
{
    private static void CopyStream(Stream source, Stream dest)
    {
        var buffer = new byte[4096];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            dest.Write(buffer, 0, read);
    }

    public static MemoryStream DecryptStream(Stream source)
    {
        var ret = new MemoryStream();
        var input = new BinaryReader(source);
        var aes = Aes.Create();

        var hasKeyEmbedded = input.ReadBoolean();
        var isStreaming = input.ReadBoolean();

        // ReadUInt16 caps the metadata block at 65535 bytes.
        var metaLen = input.ReadUInt16();
        var metadata = new byte[metaLen];
        input.Read(metadata, 0, metaLen);

        var mask = new byte[4];
        input.Read(mask, 0, 4);

        // Byte i is XORed with mask[i % 4], so byte 5 uses mask[1].
        for (int i = 0; i < metaLen; ++i)
            metadata[i] ^= mask[i % 4];

        var meta = new BinaryReader(new MemoryStream(metadata, false));
        // The leading string and boolean are read only to move past them to the IV length.
        meta.ReadString();
        meta.ReadBoolean();

        var ivLen = meta.ReadByte();
        var iv = new byte[ivLen];
        meta.Read(iv, 0, ivLen);
        aes.IV = iv;

        var keyLen = meta.ReadByte();
        var key = new byte[keyLen];
        meta.Read(key, 0, keyLen);
        aes.Key = key;

        // When the first flag is false the payload is copied without decryption, and the IV and
        // key go unused.
        if (hasKeyEmbedded)
        {
            using (var cs = new CryptoStream(
                source,
                aes.CreateDecryptor(),
                CryptoStreamMode.Read))
            {
                if (isStreaming)
                {
                    StreamUtils.CopyBuffered(cs, ret);
                }
                else
                {
                    CopyStream(cs, ret);
                }
            }
        }
        else
        {
            if (isStreaming)
            {
                StreamUtils.CopyBuffered(source, ret);
            }
            else
            {
                CopyStream(source, ret);
            }
        }

        // Rewinds so the caller reads from the start.
        ret.Position = 0;
        return ret;
    }
}
