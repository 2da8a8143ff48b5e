namespace Norderio.Ffmpeg.Util;

/// <summary>
/// MPEG is limited range (for 8 bit, luma 16 to 235), JPEG is full range (0 to 255).
/// </summary>
[NativeTypeName("unsigned int")]
public enum ColorRange : uint
{
	Unspecified = 0,
	MPEG = 1,
	JPEG = 2,

	/// <summary>
	/// number of available ranges - not part of ABI/API
	/// </summary>
	NB = 3,
}
