namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Order matters: values are implicit, counting from U8 = 0, so inserting a member shifts every
/// later native value.
/// </summary>
public enum SampleFormat
{
	None = -1,
	/// <summary>
	/// unsigned 8 bits
	/// </summary>
	U8,
	/// <summary>
	/// signed 16 bits
	/// </summary>
	Signed16,
	/// <summary>
	/// signed 32 bits
	/// </summary>
	Signed32,
	/// <summary>
	/// float
	/// </summary>
	Float,
	/// <summary>
	/// double
	/// </summary>
	Double,
	/// <summary>
	/// unsigned 8 bits, planar
	/// </summary>
	Unsigned8,
	/// <summary>
	/// signed 16 bits, planar
	/// </summary>
	Signed16P,
	/// <summary>
	/// signed 32 bits, planar
	/// </summary>
	Signed32P,
	/// <summary>
	/// float, planar
	/// </summary>
	FloatP,
	/// <summary>
	/// double, planar
	/// </summary>
	DoubleP,
	/// <summary>
	/// signed 64 bits
	/// </summary>
	Signed64,
	/// <summary>
	/// signed 64 bits, planar
	/// </summary>
	Signed64P,

	/// <summary>
	/// Number of sample formats. DO NOT USE if linking dynamically
	/// </summary>
	NB,
}
