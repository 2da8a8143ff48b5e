/*
 * PCM header that derives byte rate and block alignment from its other fields and checks rate and
 * depth against fixed sets before writing.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Wave;

public record PcmWavHeader : WavHeader
{
	private static IReadOnlySet<int> SupportedSampleRates { get; } =
		new HashSet<int>
		([
			8000, 11025, 16000, 18900, 22050, 32000, 37800, 44056, 44100, 48000,
		]);

	private static IReadOnlySet<short> SupportedBitsPerSample { get; } = new HashSet<short>([4, 8, 16]);

	public PcmWavHeader(WavFormat format) : base(format)
	{
	}

	public PcmWavHeader(WavFormat fmt, short channelCount, int sampleRate, short bitsPerSample) : base(fmt,
		channelCount,
		sampleRate,
		bitsPerSample)
	{
	}

	public override int ByteRate
	{
		get => SampleRate * BitsPerSample * ChannelCount / 8;
		set => throw new NotSupportedException();
	}

	public override short BlockAlign
	{
		// Rounded up so sub-byte samples still take a whole byte: 4-bit mono gives ceil(0.5) = 1.
		get => (short)Math.Ceiling(BitsPerSample * ChannelCount / 8d);
		set => throw new NotSupportedException();
	}

	public override void Write(BinaryWriter writer)
	{
		// Throws before any byte is written; the format-only constructor leaves the rate at 0,
		// which fails here unless it was set by an initializer.
		Guard.IsTrue(SupportedSampleRates.Contains(SampleRate), nameof(SampleRate), $"Unsupported sample rate: {SampleRate}");
		Guard.IsTrue(SupportedBitsPerSample.Contains(BitsPerSample), nameof(BitsPerSample), $"Unsupported number of bits per sample: {BitsPerSample}");
		base.Write(writer);
	}
}
