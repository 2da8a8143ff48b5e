namespace Norderio.Ffmpeg.Util;

/// <summary>
/// The picture type a decoder reports for a frame; None means it was not set.
/// </summary>
[NativeTypeName("unsigned int")]
public enum PictureType : uint
{
	/// <summary>
	/// Undefined
	/// </summary>
	None,
	/// <summary>
	/// Intra
	/// </summary>
	I,
	/// <summary>
	/// Predicted
	/// </summary>
	P,
	/// <summary>
	/// Bi-dir predicted
	/// </summary>
	B,
	/// <summary>
	/// S(GMC)-VOP MPEG-4
	/// </summary>
	S,
	/// <summary>
	/// Switching Intra
	/// </summary>
	SI,
	/// <summary>
	/// Switching predicted
	/// </summary>
	SP,
	/// <summary>
	/// BI type
	/// </summary>
	BI
}
