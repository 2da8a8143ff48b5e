namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Transfer characteristics, numbered as the H.273 code points; aliases share the value of their
/// primary name.
/// </summary>
[NativeTypeName("unsigned int")]
public enum ColorTransferCharacteristic : uint
{
	/// <summary>
	/// Not Official
	/// </summary>
	Reserved0 = 0,
	/// <summary>
	/// ITU-R BT1361
	/// </summary>
	BT709 = 1,
	/// <summary>
	/// Unspecified
	/// </summary>
	Unspecified = 2,
	/// <summary>
	/// Not Official
	/// </summary>
	Reserved = 3,
	/// <summary>
	/// BT470M / BT1700 NTSC J
	/// </summary>
	Gamma22 = 4,
	/// <summary>
	/// BT470BG / ITU R BT1700 625 PAL&amp;SECAM
	/// </summary>
	Gamma28 = 5,
	/// <summary>
	/// also ITU-R BT601-6 525 / ITU-R BT1358 525 / ITU-R BT1700 NTSC
	/// </summary>
	SMPTE170M = 6,
	/// <summary>
	/// Functionally used as SMPTE 240M transfer.
	/// </summary>
	SMPTE240M = 7,

	/// <summary>
	/// "Linear transfer characteristics"
	/// </summary>
	Linear = 8,
	/// <summary>
	/// "Logarithmic transfer characteristic (100:1 range)"
	/// </summary>
	Log = 9,
	/// <summary>
	/// "Logarithmic transfer characteristic (100 * Sqrt(10) : 1 range)"
	/// </summary>
	LogSqrt = 10,
	/// <summary>
	/// "IEC 61966-2-4"; Extended gamut
	/// </summary>
	IEC61966_2_4 = 11,

	/// <summary>
	/// (Legacy) ITU-R BT1361 Extended Colour Gamut
	/// </summary>
	BT1361_ECG = 12,
	/// <summary>
	/// sRGB / sYCC transfer.
	/// </summary>
	IEC61966_2_1 = 13,
	/// <summary>
	/// The BT.2020 transfer for 10-bit and 12-bit systems; the curve matches BT709 at a higher
	/// precision.
	/// </summary>
	BT2020_10 = 14,
	BT2020_12 = 15,

	/// <summary>
	/// ITU-R BT2100 PQ
	/// </summary>
	SMPTE2084 = 16,
	/// <summary>
	/// The alias has the same value, 16.
	/// </summary>
	SMPTEST2084 = SMPTE2084,

	/// <summary>
	/// SMPTE ST 428-1
	/// </summary>
	SMPTE428 = 17,
	SMPTEST428_1 = SMPTE428,
	/// <summary>
	/// ITU-R BT2100 HLG, ARIB STD-B67
	/// </summary>
	ARIB_STD_B67 = 18,

	/// <summary>
	/// number of transfer characteristics - not part of ABI/API
	/// </summary>
	NB = 19,
}
