/*
 * Holds the 16 fixed fmt-chunk bytes, built from values or parsed from little-endian bytes, and
 * writes them followed by subclass extension bytes. ByteRate and BlockAlign are virtual so
 * subclasses can derive them instead of storing them.
 */
using System.Buffers.Binary;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Wave;

public record WavHeader
{
	private readonly WavFormat fmt;
	private readonly short channelCount;
	private readonly int sampleRate;
	private readonly short bitsPerSample;
	private int byteRate;
	private short blockAlign;

	/// <summary>
	/// Leaves every other field 0.
	/// </summary>
	public WavHeader(WavFormat fmt)
	{
		WavFormat = fmt;
	}

	public WavHeader(WavFormat fmt, short channelCount, int sampleRate, short bitsPerSample)
	{
		WavFormat = fmt;

		// Only mono or stereo is accepted here; the byte-parsing constructor does not check the
		// count.
		Guard.IsBetweenOrEqualTo(channelCount, (short)1, (short)2);
		ChannelCount = channelCount;

		SampleRate = sampleRate;
		BitsPerSample = bitsPerSample;
	}

	public WavHeader(ReadOnlySpan<byte> bytes)
	{
		// The 16 bytes are read at fixed offsets: format 0, channels 2, rate 4, byte rate 8,
		// alignment 12, bits 14.
		Guard.HasSizeGreaterThanOrEqualTo(bytes, 16);

		WavFormat = (WavFormat) BinaryPrimitives.ReadUInt16LittleEndian(bytes[..2]);
		ChannelCount = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(2, 2));
		SampleRate = BinaryPrimitives.ReadInt32LittleEndian(bytes.Slice(4, 4));
		ByteRate = BinaryPrimitives.ReadInt32LittleEndian(bytes.Slice(8, 4));
		BlockAlign = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(12, 2));
		BitsPerSample = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(14, 2));
	}

	public WavFormat WavFormat
	{
		get => fmt;
		init => fmt = value;
	}

	public short ChannelCount
	{
		get => channelCount;
		init => channelCount = value;
	}

	public int SampleRate
	{
		get => sampleRate;
		init => sampleRate = value;
	}

	public short BitsPerSample
	{
		get => bitsPerSample;
		init => bitsPerSample = value;
	}

	public bool IsStereo => ChannelCount == 2;

	public virtual int ByteRate
	{
		get => byteRate;
		set => byteRate = value;
	}

	public virtual short BlockAlign
	{
		get => blockAlign;
		set => blockAlign = value;
	}

	public virtual void Write(BinaryWriter writer)
	{
		writer.Write((ushort) WavFormat);
		writer.Write(ChannelCount);
		writer.Write(SampleRate);
		writer.Write(ByteRate);
		writer.Write(BlockAlign);
		writer.Write(BitsPerSample);
		// Extension bytes are produced inside the PrefixInt16 callback; the base WriteExtension
		// writes none.
		writer.PrefixInt16(() => { WriteExtension(writer); });
	}

	protected virtual void WriteExtension(BinaryWriter writer)
	{
	}
}
