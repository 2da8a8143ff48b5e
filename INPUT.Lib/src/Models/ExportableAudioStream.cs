namespace INPUT.Lib.Models;

/// <summary>
/// Represents an audio stream in the export file (audio specific properties).
/// </summary>
public class ExportableAudioStream : ExportableStreamBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableAudioStream"/> class.
	/// </summary>
	public ExportableAudioStream()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableAudioStream"/> class.
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="frames"></param>
	internal ExportableAudioStream(Stream stream, IEnumerable<ExportableFrame> frames) : base(stream, frames)
	{
		// Copies the audio fields from the probed stream; Index is already set by the base
		// constructor, so the name is one-based, e.g. index 0 gives "Audio Stream #1".
		SampleFormat = stream.SampleFormat;
		SampleRate = stream.SampleRate;
		Channels = stream.Channels;
		BitsPerSample = stream.BitsPerSample;
		BitRate = stream.BitRate;
		StreamName = $"Audio Stream #{Index + 1}";
	}

	/// <summary>
	/// Gets or sets the audio sample format (e.g., s16, fltp).
	/// </summary>
	public string SampleFormat { get; set; }

	/// <summary>
	/// Gets or sets the sample rate in Hz.
	/// </summary>
	public int SampleRate { get; set; }

	/// <summary>
	/// Gets or sets the number of audio channels.
	/// </summary>
	public short Channels { get; set; }

	/// <summary>
	/// Gets or sets the bits per sample.
	/// </summary>
	public int BitsPerSample { get; set; }

	/// <summary>
	/// Gets or sets the bit rate in bits per second.
	/// </summary>
	public long BitRate { get; set; }
}
