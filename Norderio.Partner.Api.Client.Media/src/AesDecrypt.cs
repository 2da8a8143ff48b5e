/*
 * Reads a header from the stream, undoes a repeating four-byte XOR over its data block, takes an
 * AES IV and key from that block, then copies the rest of the stream into a new MemoryStream. The
 * first header flag chooses whether that remainder is AES-decrypted or copied as is, and the
 * second chooses the copy routine. The result is rewound to position zero.
 */
using System;
using System.IO;
using System.Security.Cryptography;

// ReSharper disable once CheckNamespace

internal class StreamDecryptor
{
    public static MemoryStream DecryptStream(Stream encryptedStream)
    {
#pragma warning disable CA5358
        var binaryReader = new BinaryReader(encryptedStream);
        var aes = Aes.Create();
            
        var optimized = binaryReader.ReadBoolean();
        var keyMetaData = binaryReader.ReadBoolean();
        // The block length is an unsigned 16-bit count, so it is at most 65535 bytes, and it also
        // bounds the XOR loop.
        var dataLength = binaryReader.ReadUInt16();
        var encryptedData = new byte[dataLength];
        binaryReader.Read(encryptedData, 0, dataLength);
        
        var xorKey = new byte[4];
        binaryReader.Read(xorKey, 0, 4);

        for (var i = 0; i < dataLength; i++)
        {
            // XOR bytes repeat every four positions: for example, byte 5 uses xorKey[1], since 5 %
            // 4 is 1.
            encryptedData[i] = (byte)(encryptedData[i] ^ xorKey[i % 4]);
        }

        var metaDataBinaryReader = new BinaryReader(new MemoryStream(encryptedData, false));
        // A length-prefixed string and a flag come before the IV and are read only to skip past
        // them.
        metaDataBinaryReader.ReadString();
        metaDataBinaryReader.ReadBoolean();
        
        var ivLength = metaDataBinaryReader.ReadByte();
        var iv = new byte[ivLength];
        metaDataBinaryReader.Read(iv, 0, ivLength);
        aes.IV = iv;

        var keyLength = metaDataBinaryReader.ReadByte();
        var encryptedKey = new byte[keyLength];
        metaDataBinaryReader.Read(encryptedKey, 0, keyLength);
        aes.Key = encryptedKey;

        var decryptedStream = new MemoryStream();

        if (optimized)
        {
            // Decryption starts at the stream's current position, just after the XOR bytes, so the
            // header is never passed through AES.
            using var cryptoStream = new CryptoStream(encryptedStream, aes.CreateDecryptor(), CryptoStreamMode.Read);
            
            if (keyMetaData)
            {
                cryptoStream.CopyTo(decryptedStream);
            }
            else
            {
                CopyStream(cryptoStream, decryptedStream);
            }
        }
        else
        {
            if (keyMetaData)
            {
                encryptedStream.CopyTo(decryptedStream);
            }
            else
            {
                CopyStream(encryptedStream, decryptedStream);
            }
        }
#pragma warning restore CA5358
            
        decryptedStream.Position = 0;
        return decryptedStream;
    }
        
    private static void CopyStream(Stream source, Stream target)
    {
        var buffer = new byte[4096];
        int bytesRead;
        // The loop stops when Read returns zero, which marks the end of the source.
        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            target.Write(buffer, 0, bytesRead);
        }
    }
}

internal struct Range
{
    public int Start;
    public int End;
}
