namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Position of the chroma samples relative to luma in subsampled formats; the values match the
/// native enum.
/// </summary>
[NativeTypeName("unsigned int")]
public enum ChromaLocation : uint
{
	/// <summary>
	/// Unspecified
	/// </summary>
	Unspecified = 0,
	/// <summary>
	/// MPEG-2/4 4:2:0, H.264 default for 4:2:0
	/// </summary>
	Left = 1,
	/// <summary>
	/// MPEG-1 4:2:0, JPEG 4:2:0, H.263 4:2:0
	/// </summary>
	Center = 2,
	/// <summary>
	/// ITU-R 601, SMPTE 274M 296M S314M(DV 4:1:1), MPEG-2 4:2:2
	/// </summary>
	TopLeft = 3,
	/// <summary>
	/// Top
	/// </summary>
	Top = 4,
	/// <summary>
	/// Bottom Left
	/// </summary>
	BottomLeft = 5,
	/// <summary>
	/// Bottom
	/// </summary>
	Bottom = 6,

	/// <summary>
	/// not part of ABI/API
	/// </summary>
	NB,
}
