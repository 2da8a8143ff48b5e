/*
 * Reads a stream made of two flag bytes, a length-prefixed header masked with a four-byte XOR key,
 * and then a payload. The unmasked header supplies the AES IV and key, and the payload, decrypted
 * or not depending on the first flag, is copied into a rewound MemoryStream.
 */
using System.IO;
using System.Security.Cryptography;

internal class AesStreamDecryptor
{
    public static MemoryStream DecryptToStream(Stream source)
    {
        BinaryReader reader = new BinaryReader(source);
        Aes aes = Aes.Create();
        // The first flag chooses AES decryption of the payload, and the second chooses the copy
        // routine.
        bool encrypted = reader.ReadBoolean();
        bool useHelperCopy = reader.ReadBoolean();
        // The header length is an unsigned two-byte value, so it is at most 65535.
        int headerLength = reader.ReadUInt16();
        byte[] header = new byte[headerLength];
        reader.Read(header, 0, headerLength);
        byte[] mask = new byte[4];
        reader.Read(mask, 0, 4);

        // Byte i is XORed with mask[i % 4], so byte 5 uses mask[1].
        for (int index = 0; index < headerLength; index++)
        {
            header[index] = (byte)(header[index] ^ mask[index % 4]);
        }

        BinaryReader headerReader = new BinaryReader(new MemoryStream(header, false));
        // The leading string and flag are read only to skip past them.
        headerReader.ReadString();
        headerReader.ReadBoolean();
        int ivLength = headerReader.ReadByte();
        byte[] iv = new byte[ivLength];
        headerReader.Read(iv, 0, ivLength);
        aes.IV = iv;
        int keyLength = headerReader.ReadByte();
        byte[] key = new byte[keyLength];
        headerReader.Read(key, 0, keyLength);
        aes.Key = key;

        MemoryStream result = new MemoryStream();
        if (encrypted)
        {
            using (CryptoStream cryptoStream = new CryptoStream(source, aes.CreateDecryptor(), CryptoStreamMode.Read))
            {
                if (useHelperCopy)
                {
                    StreamHelper.ei(cryptoStream, result);
                }
                else
                {
                    CopyStream(cryptoStream, result);
                }
            }
        }
        else if (useHelperCopy)
        {
            StreamHelper.ei(source, result);
        }
        else
        {
            CopyStream(source, result);
        }

        // Rewinding lets callers read the copy from its start.
        result.Position = 0L;
        return result;
    }

    private static void CopyStream(Stream source, Stream destination)
    {
        // Copies in 4096-byte chunks until Read returns zero.
        byte[] buffer = new byte[4096];
        while (true)
        {
            int read = source.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                return;
            }
            destination.Write(buffer, 0, read);
        }
    }
}
