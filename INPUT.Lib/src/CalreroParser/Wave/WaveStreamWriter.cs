/*
 * Writes a RIFF/WAVE header with zero size placeholders on construction, lets callers append
 * sample bytes, and patches the sizes on dispose, so the stream must be seekable.
 */
using System.Text;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Wave;

public class WaveStreamWriter : BinaryWriter
{
	private bool IsDisposed { get; set; }

	private long DataPosition { get; init; }

	public WaveStreamWriter(Stream stream,
		WavHeader header,
		bool leaveOpen = false) : base(stream,
		Encoding.ASCII,
		leaveOpen)
	{
		stream.Position = 0;

		// Write header
		Write("RIFF\0\0\0\0"u8);
		Write("WAVE"u8);
		Write("fmt "u8);

		this.PrefixInt32(() => header.Write(this));

		Write("fact"u8);
		Write(4);
		Write(0);

		// Offset of the data tag; the fact value lies 4 bytes before it.
		DataPosition = stream.Position;
		Write("data\0\0\0\0"u8);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && !IsDisposed)
		{
			BaseStream.Position = 4;
			Write((int) BaseStream.Length - 8);

			// Counts the bytes after the data header and writes that count to both the fact value
			// and the data size.
			var totalDataLength = (uint) (BaseStream.Length - DataPosition - 8);
			BaseStream.Position = DataPosition - 4;
			Write(totalDataLength);
			BaseStream.Position = DataPosition + 4;
			Write(totalDataLength);

			base.Dispose(disposing);
		}

		IsDisposed = true;
	}
}
