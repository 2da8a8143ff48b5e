namespace INPUT.Lib.Models;

/// <summary>
/// Represents a stream in the export file.
/// </summary>
public class ExportableStreamBase
{
    /// <summary>
    /// Empty constructor.
    /// </summary>
    public ExportableStreamBase()
    {
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableStreamBase"/> class.
	/// </summary>
	/// <param name="stream"></param>
	internal ExportableStreamBase(Stream stream) : this(stream, null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableStreamBase"/> class.
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="frames"></param>
	internal ExportableStreamBase(Stream stream, IEnumerable<ExportableFrame> frames)
	{
		Index = stream.Index;
		CodecName = stream.CodecName;
		MediaType = stream.CodecType;
		Frames = frames;
		DurationSeconds = stream.Duration;
	}

	/// <summary>
	/// Gets or sets the name of the stream.
	/// </summary>
	public string StreamName { get; set; }

	/// <summary>
	/// Gets or sets the stream index.
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// Gets or sets the codec name (e.g., h264, mpeg4).
	/// </summary>
	public string CodecName { get; set; }

	/// <summary>
	/// Gets or sets the media type (Audio or Video).
	/// </summary>
	public string MediaType { get; set; }

	/// <summary>
	/// Gets or sets the first timestamp in this stream.
	/// </summary>
	public DateTime? StartingDateTime
	{
		// The first frame's timestamp wins over a value set by SetStartTime; the stored value is
		// used only when there are no frames or the first has none.
		get => Frames?.FirstOrDefault()?.Timestamp ?? field;
		private set;
	}

	/// <summary>
	/// Gets or sets the frames belonging to this stream.
	/// </summary>
	public IEnumerable<ExportableFrame> Frames { get; set; }

	/// <summary>
	/// Sets the fallback start time; it has no visible effect while the first frame carries a
	/// timestamp.
	/// </summary>
	internal void SetStartTime(DateTime startTime) => StartingDateTime = startTime;

	/// <summary>
	/// Gets or sets the duration of the stream in seconds.
	/// </summary>
	public double DurationSeconds { get; set; }

	/// <summary>
	/// Gets or sets the calculated MD5 hash of the bitstream.
	/// </summary>
	public string Md5Hash { get; set; }
}
