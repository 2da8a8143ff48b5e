/*
 * Reads a framed stream: two flag bytes, a masked header carrying an AES IV and key, then a
 * payload that may be AES-decrypted and may be passed to CryptoHelpers.mj, all copied into a
 * rewound MemoryStream.
 */
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

internal class StreamDecryptor
{
    public static MemoryStream DecryptStream(Stream input)
    {
        BinaryReader stream = new BinaryReader(input);
        Aes aes = Aes.Create();
        // These two leading flags pick one of the four payload paths below.
        bool isEncrypted = stream.ReadBoolean();
        bool isCompressed = stream.ReadBoolean();
        int headerLength = (int)stream.ReadUInt16();
        byte[] header = new byte[headerLength];
        stream.Read(header, 0, headerLength);
        byte[] mask = new byte[4];
        stream.Read(mask, 0, 4);

        // Each header byte is XORed with the 4-byte mask in turn; for example, byte 5 uses
        // mask[1].
        for (int i = 0; i < headerLength; i++)
        {
            header[i] = (byte)((int)header[i] ^ (int)mask[i % 4]);
        }

        BinaryReader headerReader = new BinaryReader(new MemoryStream(header, false));
        // A string and a boolean come before the IV and are read only to skip past them.
        headerReader.ReadString();
        headerReader.ReadBoolean();
        int ivLength = headerReader.ReadByte();
        byte[] iv = new byte[ivLength];
        headerReader.Read(iv, 0, ivLength);
        // The Aes setters throw if the IV or key length is not one that AES accepts.
        aes.IV = iv;
        int keyLength = headerReader.ReadByte();
        byte[] key = new byte[keyLength];
        headerReader.Read(key, 0, keyLength);
        aes.Key = key;

        MemoryStream result = new MemoryStream();
        if (isEncrypted)
        {
            using (CryptoStream cryptoStream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
            {
                if (isCompressed)
                {
                    CryptoHelpers.mj(cryptoStream, result);
                }
                else
                {
                    CopyStream(cryptoStream, result);
                }
            }
        }
        else if (isCompressed)
        {
            CryptoHelpers.mj(input, result);
        }
        else
        {
            CopyStream(input, result);
        }

        // Rewinding lets callers read the output from its start.
        result.Position = 0L;
        return result;
    }

    private static void CopyStream(Stream source, Stream destination)
    {
        // Copies 4096 bytes at a time until Read returns 0 at end of stream.
        byte[] buffer = new byte[4096];
        int count;
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, count);
        }
    }
}
