namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

using System.Text;
using global::System.IO;
using global::INPUT.Lib.Utilities;
using Wave;

/// <summary>
/// Many audio codecs will error if they can't find their codec context. We've written a template header for PCM audio
/// that will allow us to parse the streams correctly.
/// <para>
/// PCM audio streams do not have any headers, so we're free to supply whatever we're missing. This resulting WAV file
/// is able to play audio and video combined with MPV.
/// </para>
/// <para>
/// Since we don't have any of the surrounding WAV chunks that might be within the stream, we will be unable to know
/// the duration or start offset for the audio stream. Playing back the stream requires it to start from the beginning
/// always.
/// </para>
/// </summary>
internal sealed record AveAudioChannel(
	int             SampleRate,
	int             ChannelCount,
	int             BitsPerSample) : AveChannelBase
{
	/// <inheritdoc />
	public override BinaryWriter Header(Stream stream, AveFrame packet)
	{
		// The header is built from the channel's own fields, so the frame passed in plays no part
		// in it; the short casts assume channel count and bit depth fit in 16 bits.
		PcmWavHeader header = new(WavFormat.ExtensiblePCM,
			(short)ChannelCount,
			SampleRate,
			(short)BitsPerSample);

		// The writer is told to leave the stream open, since the caller still owns it and keeps
		// writing frame data after the header.
		return new WaveStreamWriter(stream, header, true);
	}

	/// <inheritdoc />
	public override string ToString()
	{
		StringBuilder builder = new();

		builder.Append(nameof(AveAudioChannel));
		builder.Append(" { ");

		// A space is added only when members were printed, so an empty member list gives
		// "AveAudioChannel { }".
		if (PrintMembers(builder)) builder.Append(' ');

		builder.Append('}');

		return builder.ToString();
	}

	/// <inheritdoc />
	protected override bool PrintMembers(StringBuilder builder)
	{
		// Base members come first, and the comma is added only when the base reports it printed
		// something.
		if (base.PrintMembers(builder)) builder.Append(", ");

		builder.Append($"SampleRate = {SampleRate.ToString()}");

		builder.Append($", ChannelCount = {ChannelCount.ToString()}");

		builder.Append($", BitsPerSample = {BitsPerSample.ToString()}");

		return true;
	}
}
