namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Each seek type implies one flag, so callers set the type and do not pass that flag themselves.
/// </summary>
public enum SeekType
{
	Unknown = 0,
	/// <summary>
	/// Seek to PTS.
	/// </summary>
	/// <remarks>
	/// <see cref="SeekFlags.Pts"/> is implied.
	/// </remarks>
	Pts,
	/// <summary>
	/// Seek to byte position.
	/// </summary>
	/// <remarks>
	/// <see cref="SeekFlags.Byte"/> is implied.
	/// </remarks>
	BytePosition,
	/// <summary>
	/// Seek to start (e.g., 0).
	/// </summary>
	/// <remarks>
	/// <see cref="SeekFlags.Backward"/> is implied.
	/// </remarks>
	Start,
}
