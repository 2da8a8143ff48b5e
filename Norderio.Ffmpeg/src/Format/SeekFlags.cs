namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Bit values match the native seek flags; Backward can be combined with one unit flag (Byte, Frame
/// or Any).
/// </summary>
[Flags]
public enum SeekFlags
{
	/// <summary>
	/// Empty
	/// </summary>
	None = 0,

	/// <summary>
	/// Seek backward.
	/// </summary>
	Backward = 1,

	/// <summary>
	/// Seeking based on position in bytes.
	/// </summary>
	Byte = 2,

	/// <summary>
	/// Seek to any frame
	/// </summary>
	Any = 4,

	/// <summary>
	/// Seeking based on frame number.
	/// </summary>
	Frame = 8,

	/// <summary>
	/// Pts needs to be present in the AVFrame / AVCodecContext.
	/// </summary>
	Pts = 1 << 26,
}
