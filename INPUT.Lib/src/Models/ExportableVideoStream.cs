namespace INPUT.Lib.Models;

/// <summary>
/// Represents a video stream in the export file (video specific properties).
/// </summary>
public class ExportableVideoStream : ExportableStreamBase
{
    /// <summary>
    /// Empty constructor.
    /// </summary>
    public ExportableVideoStream()
    {
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableVideoStream"/> class.
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="frames"></param>
	public ExportableVideoStream(Stream stream, IEnumerable<ExportableFrame> frames) : base(stream, frames)
	{
		Width = stream.Width;
		Height = stream.Height;
		PixelFormat = stream.PixelFormat;
		AverageFrameRate = stream.AverageFrameRate;
		FrameCount = stream.NumberOfFrames;
		Duration = stream.Duration;
		// A non-blank channel name is used as the stream name; otherwise the name is one-based,
		// e.g. index 2 gives "Video Stream #3".
		StreamName = string.IsNullOrWhiteSpace(stream.ChannelName) ? $"Video Stream #{Index + 1}" : stream.ChannelName;
	}

	/// <summary>
	/// Gets or sets the video width in pixels.
	/// </summary>
	public int Width { get; set; }

	/// <summary>
	/// Gets or sets the video height in pixels.
	/// </summary>
	public int Height { get; set; }

	/// <summary>
	/// Gets or sets the pixel format (e.g., yuv420p).
	/// </summary>
	public string PixelFormat { get; set; }

	/// <summary>
	/// Gets or sets the average frame rate (e.g., "30000/1001").
	/// </summary>
	public string AverageFrameRate { get; set; }

	/// <summary>
	/// Gets or sets the total number of frames.
	/// </summary>
	public long FrameCount { get; set; }

	/// <summary>
	/// Gets or sets the duration of the stream in seconds.
	/// </summary>
	public double Duration { get; set; }
}
