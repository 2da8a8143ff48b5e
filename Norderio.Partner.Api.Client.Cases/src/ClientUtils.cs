using System.IO;
using System.Security.Cryptography;

internal class StreamDecoder
{
	public static MemoryStream Decode(Stream input)
	{
		BinaryReader reader = new BinaryReader(input);
		Aes aes = Aes.Create();
		bool encrypted = reader.ReadBoolean();
		bool compressed = reader.ReadBoolean();
		int headerLength = reader.ReadUInt16();
		byte[] header = new byte[headerLength];
		reader.Read(header, 0, headerLength);
		byte[] mask = new byte[4];
		reader.Read(mask, 0, 4);

		// The four-byte mask repeats across the header, so header byte 5 is XORed with mask[1].
		for (int i = 0; i < headerLength; i++)
		{
			header[i] = (byte)(header[i] ^ mask[i % 4]);
		}

		BinaryReader headerReader = new BinaryReader(new MemoryStream(header, false));
		// The leading string and flag are read only to move past them to the IV length byte.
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

		MemoryStream output = new MemoryStream();
		if (encrypted)
		{
			// Decryption continues from the input's current position, so the header and mask must
			// be fully read first.
			using (CryptoStream cryptoStream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
			{
				if (compressed)
				{
					jq.asy(cryptoStream, output);
				}
				else
				{
					CopyStream(cryptoStream, output);
				}
			}
		}
		else if (compressed)
		{
			jq.asy(input, output);
		}
		else
		{
			CopyStream(input, output);
		}

		// Rewound so callers read from the start.
		output.Position = 0L;
		return output;
	}

	private static void CopyStream(Stream source, Stream destination)
	{
		byte[] buffer = new byte[4096];
		int read;
		while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, read);
		}
	}
}

internal struct IndexPair
{
	public int First;
	public int Second;
}
