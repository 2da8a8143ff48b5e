/*
 * Decrypt reads a header from the input stream: two flags, then a length-prefixed block unmasked
 * by XOR with a repeating 4-byte mask, which yields a version string, a flag, the AES IV and the
 * AES key. It then copies the rest of the input stream into a new MemoryStream. Depending on the
 * flags, the copy first passes through AES decryption, deflate inflation, both or neither. The
 * result is rewound to position 0 before it is returned.
 */
using System.IO;
using System.Security.Cryptography;

internal class StreamDecryptor
{
    public static MemoryStream Decrypt(Stream inputStream)
    {
        MemoryStream msDecrypt = null; // Declare msDecrypt so it's accessible after the using statement

        BinaryReader br = new BinaryReader(inputStream);
        using (var aes = Aes.Create())
        {
            bool encryptionEnabled = br.ReadBoolean();
            bool gzipEnabled = br.ReadBoolean();

            // The block length is a 2-byte unsigned value, so the masked block holds at most 65535
            // bytes.
            int dataSize = br.ReadUInt16();
            byte[] data = new byte[dataSize];
            br.Read(data, 0, dataSize);
    
            byte[] mask = new byte[4];
            br.Read(mask, 0, 4);

            for(int index = 0; index < dataSize; index++)
            {
                // Example: the byte at index 5 is XORed with mask[1], since 5 % 4 = 1, so the four
                // mask bytes repeat across the whole block.
                data[index] = (byte) (data[index] ^ mask[index % (mask.Length)]);
            }

            using (BinaryReader br2 = new BinaryReader(new MemoryStream(data, false)))
            {
                string theVersion = br2.ReadString();
                br2.ReadBoolean();

                // The IV and key each carry a one-byte length prefix, so each is at most 255
                // bytes; Aes throws if a length is one it does not support.
                byte[] _iv = new byte[br2.ReadByte()];
                br2.Read(_iv, 0, _iv.Length);
                aes.IV = _iv;

                byte[] _key = new byte[br2.ReadByte()];
                br2.Read(_key, 0, _key.Length);

                aes.Key = _key;

                msDecrypt = new MemoryStream();

                if (encryptionEnabled)
                {
                    // The CryptoStream reads from the original stream, which is now past the
                    // header, so only the payload is decrypted, using the IV and key set above.
                    using (var cryptStream = new CryptoStream(inputStream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        if (gzipEnabled)
                        {
                            DeflateDecoder.CopyInflated(cryptStream, msDecrypt);
                        }
                        else
                        {
                            CopyStream(cryptStream, msDecrypt);
                        }
                    }
                }
                else
                {
                    if (gzipEnabled)
                    {
                        DeflateDecoder.CopyInflated(inputStream, msDecrypt);
                    }
                    else
                    {
                        CopyStream(inputStream, msDecrypt);
                    }
                }
            }
        }

        // Reset position so that caller can read from the start
        msDecrypt.Position = 0;

        // Return after using statement to ensure msDecrypt is not disposed
        return msDecrypt;
    }

    private static void CopyStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[4096]; // 4KB buffer size
        int bytesRead;
        // Copies in 4 KB chunks until Read returns 0 at the end of the stream.
        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, bytesRead);
        }
    }
}
