/*
 * Headers for the two ADPCM variants, built on a shared base that fixes BlockAlign at
 * construction; each subclass adds its own extension bytes through the WriteExtension hook that
 * WavHeader.Write calls.
 */
using System.Buffers.Binary;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Wave;

public abstract record MsAdpcmHeaderBase : WavHeader
{
	readonly short _BlockAlign;

	protected MsAdpcmHeaderBase(WavFormat fmt, short channelCount, int sampleRate, short bitsPerSample, short? blockAlign = null) :
		base(fmt, channelCount, sampleRate, bitsPerSample)
	{
		// Without an explicit value, alignment follows the sample rate: 8000 or 11025 give 256,
		// 22050 gives 512, and any other rate gives 1024.
		_BlockAlign = blockAlign ?? sampleRate switch
		{
			8000 or 11025 => 256,
			22050 => 512,
			_ => 1024
		};
	}

	public override short BlockAlign
	{
		get => _BlockAlign;
		set => throw new NotSupportedException();
	}
}

public record MsImaAdpcmHeader : MsAdpcmHeaderBase
{
	public MsImaAdpcmHeader(short channelCount,
		int sampleRate,
		short? blockAlign = null) : this(channelCount, sampleRate, 4, blockAlign)
	{
	}

	public MsImaAdpcmHeader(short channelCount,
		int sampleRate,
		short bitsPerSample,
		short? blockAlign = null)
		: base(WavFormat.MsImaAdpcm, channelCount, sampleRate, bitsPerSample, blockAlign)
	{
	}

	/// <summary>
	/// Each block has a 4-byte header per channel holding one sample, and the remaining bytes hold
	/// BitsPerSample-bit samples shared across channels: mono, 256, 4 bits gives (252 * 8 / 4) + 1 = 505.
	/// </summary>
	public short SamplesPerBlock => (short) ((BlockAlign - 4 * ChannelCount) * 8 / (BitsPerSample * ChannelCount) + 1);

	/// <summary>
	/// Computed in 64 bits, then truncated: 22050 Hz mono at 512 gives 1017 samples per block, so
	/// 22050 * 512 / 1017 = 11100.
	/// </summary>
	public override int ByteRate => (int) ((long) SampleRate * BlockAlign / SamplesPerBlock);

	protected override void WriteExtension(BinaryWriter writer)
	{
		writer.Write(SamplesPerBlock);
	}
}

public record MsAdpcmHeader : MsAdpcmHeaderBase
{
	public MsAdpcmHeader(short channelCount, int sampleRate, short? blockAlign = null) : base(WavFormat.AdpcmMs,
		channelCount,
		sampleRate,
		4,
		blockAlign)
	{
	}

	protected override void WriteExtension(BinaryWriter writer)
	{
		// Each channel's block header takes 7 bytes here, and 2 is added instead of 1; mono at 256
		// gives (256 - 7) * 8 / 4 + 2 = 500.
		var samplesPerBlock = (short) ((BlockAlign - 7 * ChannelCount) * 8 / (BitsPerSample * ChannelCount) + 2);

		writer.Write(samplesPerBlock);

		WriteCoefficients(writer);
	}

	/// <summary>
	/// Writes the number of pairs as a short, then each pair as two shorts, giving 2 + 7 * 4 = 30
	/// bytes.
	/// </summary>
	private static void WriteCoefficients(BinaryWriter writer)
	{
		ReadOnlySpan<(short f, short s)> coeff =
		[
			(256, 0),
			(512, -256),
			(0, 0),
			(192, 64),
			(240, 0),
			(460, -208),
			(392, -232),
		];

		writer.Write((short) coeff.Length);

		for (var i = 0; i < coeff.Length; i++)
		{
			(var f, var s) = coeff[i];
			writer.Write(f);
			writer.Write(s);
		}
	}
}
