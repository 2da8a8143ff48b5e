/*
 * Turns a packed input stream into a readable MemoryStream. It reads two flags and a
 * length-prefixed header, unmasks the header with a repeating four-byte XOR key, and takes an AES
 * IV and key from it. It then decrypts the rest of the input, passes it through cc.nk, does both,
 * or plainly copies it, and rewinds the result.
 */
using System.IO;
using System.Security.Cryptography;

#pragma warning disable 1591

internal struct IntPair
{
    public int First, Second;
}

internal class ResourceDecryptor
{
    public static MemoryStream Decrypt(Stream memoryStream)
    {
        MemoryStream stream = null;
        int i = 0;
        var importedDataSet = new BinaryReader(memoryStream);
        var lowerClosure = Aes.Create();
        // The first flag selects AES decryption of the remainder and the second selects cc.nk over
        // a plain copy; the ushort that follows limits the header to 65535 bytes.
        var upperConvert = importedDataSet.ReadBoolean();
        var encryptedRecord = importedDataSet.ReadBoolean();
        var keySlice = importedDataSet.ReadUInt16();
        var initialState = new byte[keySlice];

        //Reads the header block into initialState.
        importedDataSet.Read(initialState, 0, keySlice);

        //Gets the next 4 bytes. This is the XOR key.
        var keyGenerator = new byte[4];
        importedDataSet.Read(keyGenerator, 0, 4);

        //Decrypt the header (XOR) by the key - 4 bytes in repeating pattern
        for (; i < keySlice; i++)
        {
            // For example, header byte 5 is XORed with keyGenerator[1], since 5 % 4 = 1.
            initialState[i] ^= keyGenerator[i % 4];
        }

        var decryptedReader = new BinaryReader(new MemoryStream(initialState, false));
        // The string and boolean are read and discarded only to advance to the IV length byte.
        decryptedReader.ReadString();
        decryptedReader.ReadBoolean();
        // A one-byte length caps the IV at 255 bytes, but the Aes IV setter throws unless it
        // matches the 16-byte block size; the key below must likewise be a valid AES key size.
        int Iv_Length = (int)(decryptedReader.ReadByte());
        byte[] iv = new byte[Iv_Length];
        decryptedReader.Read(iv, 0, Iv_Length);

        //Set Up Decryption IV
        lowerClosure.IV = iv;

        int Key_Length = (int)(decryptedReader.ReadByte());
        byte[] key = new byte[Key_Length];
        decryptedReader.Read(key, 0, Key_Length);

        //Set Up Decryption Key
        lowerClosure.Key = key;

        stream = new MemoryStream();

        if (upperConvert)
        {
            // Disposing the CryptoStream also closes the input stream, so callers cannot reuse it
            // afterward.
            using (var decryptedInterleaver = new CryptoStream(memoryStream, lowerClosure.CreateDecryptor(), CryptoStreamMode.Read))
            {
                if (encryptedRecord)
                {
                    //Decompress the decrypted input
                    cc.nk(decryptedInterleaver, stream);
                }
                else
                {
                    CopyStream(decryptedInterleaver, stream);
                }
            }
        }
        else if (encryptedRecord)
        {
            //Decompress the input
            cc.nk(memoryStream, stream);
        }
        else
        {
            CopyStream(memoryStream, stream);
        }

        // Rewinds the stream so callers read the output from the start, not from the end where
        // writing left it.
        stream.Position = 0L;
        return stream;
    }

    private static void CopyStream(Stream source, Stream destination)
    {
        byte[] buffer = new byte[4096];
        int read;
        // Copies in 4096-byte chunks until Read returns 0 at end of stream, writing only the bytes
        // actually read.
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, read);
        }
    }
}
