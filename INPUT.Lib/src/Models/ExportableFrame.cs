namespace INPUT.Lib.Models;

/// <summary>
/// Represents a frame in the exportable media metadata.
/// </summary>
public class ExportableFrame
{
	/// <summary>
	/// Gets or sets the index of the frame within the video stream.
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// Gets or sets the timestamp of the frame.
	/// </summary>
	public DateTime? Timestamp { get; set; }

	/// <summary>
	/// Gets or sets the index of the stream to which the frame belongs.
	/// </summary>
	public int StreamIndex { get; set; }
}
