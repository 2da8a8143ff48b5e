namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Colour primaries, numbered as the ITU-T H.273 code points; values 13 to 21 are unassigned, which
/// is why the numbering jumps to 22.
/// </summary>
[NativeTypeName("unsigned int")]
public enum ColorPrimaries : uint
{
	/// <summary>
	/// Not Official
	/// </summary>
	Reserved0 = 0,
	/// <summary>
	/// ITU-R BT1361 / IEC 61966-2-4 / SMPTE RP 177 Annex B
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
	/// also FCC Title 47 Code of Federal Regulations 73.682 (a)(20)
	/// </summary>
	BT470M = 4,
	/// <summary>
	/// Also SMPTE599-2006 PAL
	/// </summary>
	BT470BG = 5,
	/// <summary>
	/// 525 / 60 Hz NTSC
	/// </summary>
	SMPTE170M = 6,
	/// <summary>
	/// Functionally identical to SMPTE170M.
	/// </summary>
	SMPTE240M = 7,
	/// <summary>
	/// Colour Filters using Illuminant C
	/// </summary>
	FILM = 8,
	/// <summary>
	/// Authoritative: ITU-R BT2020-2: NCL and CL systems
	/// </summary>
	BT2020 = 9,
	/// <summary>
	/// SMPTE ST 428-1 (CIE 1931 XYZ)
	/// </summary>
	SMPTE428 = 10,
	/// <summary>
	/// The alias has the same value, so both names compare equal.
	/// </summary>
	SMPTEST428_1 = SMPTE428,
	/// <summary>
	/// SMPTE ST 431-2 (2011) / DCI P3
	/// </summary>
	SMPTE431 = 11,
	/// <summary>
	/// SMPTE ST 432-1 (2010) / P3 D65 / Display P3
	/// </summary>
	SMPTE432 = 12,

	/// <summary>
	/// EBU Tech. 3213-E (no longer updated, see TSC-EBU-2022)
	/// </summary>
	EBU3213 = 22,
	/// <summary>
	/// The alias has the same value as EBU3213.
	/// </summary>
	JEDEC_P22 = EBU3213,

	/// <summary>
	/// number of available primaries - not part of ABI/API
	/// </summary>
	NB = 23,
}
