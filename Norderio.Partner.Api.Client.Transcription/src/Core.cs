using System;
using System.Net.Http;
using System.Net.Mime;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Provides a method to decrypt AES-encrypted streams.
/// </summary>
internal class AesStreamDecryptor
{
    /// <summary>
    /// Given a stream, decrypts and returns the content.
    /// </summary>
    public static MemoryStream Decrypt(Stream encryptedStream)
    {
        var decryptedStream = new MemoryStream();
        var binaryReader = new BinaryReader(encryptedStream);
        Aes recoveredAES = Aes.Create();

        var encrypted = binaryReader.ReadBoolean(); // Is Encrypted (bool, 1 byte)
        var compressed = binaryReader.ReadBoolean(); // Is Compressed (bool, 1 byte)
        var metadataLength = binaryReader.ReadUInt16(); // MetaData Length (UInt16, 2 bytes)
        var encryptedMetadata = new byte[metadataLength]; // MetaData Content (Variable decimal value)
        binaryReader.Read(encryptedMetadata, 0, metadataLength);
        var headerChecksum = new byte[4];
        binaryReader.Read(headerChecksum, 0, 4); // 4 bytes for the checksum.

        // Unmask the metadata by XOR with the four header bytes, repeating every four; e.g.
        // metadata byte 5 uses headerChecksum[1].
        for (var i = 0; i < metadataLength; i++)
            encryptedMetadata[i] ^= headerChecksum[i % 4];

        var metaData = new BinaryReader(new MemoryStream(encryptedMetadata, false));
        // These reads only advance past the fields. They must follow the layout order, or the IV
        // and key are taken from the wrong offsets.
        _ = metaData.ReadString(); // string, variable size
        _ = metaData.ReadBoolean(); // bool, 1 byte
        var ivLength = metaData.ReadByte(); // IV Length (byte, 1 byte)
        var iv = new byte[ivLength]; // IV Content (Variable IV length value)
        metaData.Read(iv, 0, ivLength);
        
        // Aes throws a CryptographicException for an IV that is not 16 bytes, or a key that is not
        // 16, 24 or 32 bytes.
        recoveredAES.IV = iv;

        var keyDataLength = metaData.ReadByte();
        var keyData = new byte[keyDataLength];
        metaData.Read(keyData, 0, keyDataLength);

        recoveredAES.Key = keyData;

        if (encrypted)
        {
            // Decryption starts at the stream's current position, right after the header, so every
            // header read must come first. Disposing the CryptoStream also closes encryptedStream.
            using var cryptoStream = new CryptoStream(encryptedStream, recoveredAES.CreateDecryptor(), CryptoStreamMode.Read);
            if (compressed)
                DeflateDecoder.Decompress(cryptoStream, decryptedStream);
            else
                CopyStream(cryptoStream, decryptedStream);
        }
        else
        {
            if (compressed)
                DeflateDecoder.Decompress(encryptedStream, decryptedStream);
            else
                CopyStream(encryptedStream, decryptedStream);
        }

        // Rewind so the caller reads from the start.
        decryptedStream.Position = 0;
        return decryptedStream;
    }

    private static void CopyStream(Stream input, Stream output)
    {
        const int chunkSize = 4096;
        var buffer = new byte[chunkSize];
        int read;
        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            output.Write(buffer, 0, read);
    }
}

internal struct IndexPair
{
    public int First;
    public int Second;
}
