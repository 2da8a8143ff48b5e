/*
 * Speex format header that reads and writes an 80-byte extension, starting with the Prefix marker,
 * after the common fmt fields. Parsing searches the whole span for the marker and, when it is
 * found, replaces the sample rate and channel count with the values from the extension. Without
 * the marker, the Speex fields keep their defaults.
 */
using System.Buffers.Binary;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Wave;

public record SpeexWavHeader : WavHeader
{
	/// <summary>
	/// 8 marker bytes, 20 version characters and thirteen 32-bit integers.
	/// </summary>
	private const int ExtensionLength = 80;

	public static ReadOnlyMemory<byte> Prefix { get; } = "Speex   "u8.ToArray();

	/// <summary>
	/// Unlike the other fields, Version stays settable after construction.
	/// </summary>
	private string versionString = string.Empty;
	/// <summary>
	/// The defaults 1, 4 and 1 hold whenever no marker is parsed and no initializer overrides them.
	/// </summary>
	private readonly int versionId = 1;
	private readonly int mode;
	private readonly int bitStreamVersion = 4;
	private readonly int bitRate;
	private readonly int frameSize;
	private readonly bool variableBitRate;
	private readonly int framesPerPacket = 1;
	private readonly int extraHeaders;
	private readonly int reserved1;
	private readonly int reserved2;

	public SpeexWavHeader(short channelCount, int sampleRate, short bitsPerSample) : base(WavFormat.Speex,
		channelCount,
		sampleRate,
		bitsPerSample)
	{
	}

	public SpeexWavHeader(ReadOnlySpan<byte> data) : base(data)
	{
		var speexHeaderStart = data.IndexOf(Prefix.Span);
		if (speexHeaderStart >= 0)
		{
			data = data.Slice(speexHeaderStart);

			// Slice throws if fewer than 80 bytes follow the marker.
			using var speexHeader = new MemoryStream(data.Slice(0, ExtensionLength).ToArray());
			using var reader = new BinaryReader(speexHeader);

			// Skips the 8 marker bytes.
			speexHeader.Position = 8;
			Version = new string(reader.ReadChars(20)).TrimEnd('\0');
			VersionId = reader.ReadInt32();
			// Skips the stored header size; writing always emits ExtensionLength in this slot.
			_ = reader.ReadInt32();
			SampleRate = reader.ReadInt32();
			Mode = reader.ReadInt32();
			BitStreamVersion = reader.ReadInt32();
			ChannelCount = (short) reader.ReadInt32();
			BitRate = reader.ReadInt32();
			FrameSize = reader.ReadInt32();
			VariableBitRate = reader.ReadInt32() == 1;
			FramesPerPacket = reader.ReadInt32();
			ExtraHeaders = reader.ReadInt32();
			// The reserved values are only set here; the other constructor leaves them 0, so zeros
			// are written.
			reserved1 = reader.ReadInt32();
			reserved2 = reader.ReadInt32();
		}
	}

	public string Version
	{
		get => versionString;
		set => versionString = value;
	}

	public int VersionId
	{
		get => versionId;
		init => versionId = value;
	}

	public int Mode
	{
		get => mode;
		init => mode = value;
	}

	public int BitStreamVersion
	{
		get => bitStreamVersion;
		init => bitStreamVersion = value;
	}

	public int BitRate
	{
		get => bitRate;
		init => bitRate = value;
	}

	public int FrameSize
	{
		get => frameSize;
		init => frameSize = value;
	}

	public bool VariableBitRate
	{
		get => variableBitRate;
		init => variableBitRate = value;
	}

	public int FramesPerPacket
	{
		get => framesPerPacket;
		init => framesPerPacket = value;
	}

	public int ExtraHeaders
	{
		get => extraHeaders;
		init => extraHeaders = value;
	}

	public int Reserved1 => reserved1;

	public int Reserved2 => reserved2;

	protected override void WriteExtension(BinaryWriter writer)
	{
		writer.Write(Prefix.Span);
		// Truncated or padded with NUL to exactly 20 characters, the width that parsing reads back
		// and trims.
		writer.Write(Version.Substring(0, Math.Min(Version.Length, 20)).PadRight(20, '\0').ToCharArray());
		writer.Write(VersionId);
		writer.Write(ExtensionLength);
		writer.Write(SampleRate);
		writer.Write(Mode);
		writer.Write(BitStreamVersion);
		writer.Write((int) ChannelCount);
		writer.Write(BitRate);
		writer.Write(FrameSize);
		writer.Write(VariableBitRate ? 1 : 0);
		writer.Write(FramesPerPacket);
		writer.Write(ExtraHeaders);
		writer.Write(Reserved1);
		writer.Write(Reserved2);
	}
}
