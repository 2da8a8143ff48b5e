namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Matrix coefficients, numbered as the H.273 code points. Value 0 means RGB/identity: no YUV
/// conversion.
/// </summary>
[NativeTypeName("unsigned int")]
public enum ColorSpace : uint
{
	RGB = 0,
	/// <summary>
	/// ITU-R BT1361 / IEC 61966-2-4 / SMPTE RP 177 Annex B
	/// </summary>
	BT709 = 1,
	Unspecified = 2,

	Reserved = 3,
	/// <summary>
	/// FCC Title 47 Code of Federal Regulations 73.682 (a)(20)
	/// </summary>
	FCC = 4,
	/// <summary>
	/// also ITU-R BT601-6 625 / ITU-R BT1358 625 / ITU-R BT1700 625 PAL &amp; SECAM / IEC 61966-2-4 xvYCC601
	/// </summary>
	BT470BG = 5,

	/// <summary>
	/// also ITU-R BT601-6 525 / ITU-R BT1358 525 / ITU-R BT1700 NTSC
	/// </summary>
	SMPTE170M = 6,
	SMPTE240M = 7,
	/// <summary>
	/// Both names share value 8.
	/// </summary>
	YCGCO = 8, YCOCG = YCGCO,

	/// <summary>
	/// Non-constant luminance YCbCr
	/// </summary>
	BT2020_NCL = 9,
	/// <summary>
	/// Constant luminance YCbCr
	/// </summary>
	BT2020_CL = 10,
	/// <summary>
	/// SMPTE ST 2085 Y'D'zD'x.
	/// </summary>
	SMPTE2085 = 11,
	/// <summary>
	/// Chromaticity-derived non-constant-luminance and constant-luminance systems.
	/// </summary>
	ChromaDerivedNcl = 12,
	ChromaDerivedCl = 13,
	/// <summary>
	/// ITU-R BT.2100-0, ICtCp
	/// </summary>
	ICTCP = 14,

	/// <summary>
	/// SMPTE ST 2128
	/// </summary>
	IPT_C2 = 15,
	/// <summary>
	/// YCgCo-R variants with even or odd bit depth addition.
	/// </summary>
	YCGCO_RE = 16,
	YCGCO_RO = 17,

	/// <summary>
	/// number of colorspaces - not part of ABI/API
	/// </summary>
	NB = 18,
}
