namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Bit values must match the native frame flags.
/// </summary>
[Flags]
public enum FrameFlags
{
	/// <summary>
	/// Set if the decoder has a frame that is definitely corrupted.
	/// </summary>
	Corrupt			= 1 << 0,
	/// <summary>
	/// Key Frame
	/// </summary>
	Key				= 1 << 1,
	/// <summary>
	/// The frame is to be dropped after decoding rather than shown.
	/// </summary>
	Discard			= 1 << 2,
	Interlaced		= 1 << 3,
	/// <summary>
	/// Meaningful only when Interlaced is also set.
	/// </summary>
	TopFieldFirst	= 1 << 4,
}
