/*
 * Channel layout bitmasks held in UInt64, since several members need more than 32 bits. Each
 * member ORs single-channel bits.
 */
namespace Norderio.Ffmpeg.Util;

public enum ChannelMask : UInt64
{
	Mono = 4,
	/// <summary>
	/// Stereo is 3 (bits 0 and 1), and Mono is 4 (bit 2).
	/// </summary>
	Stereo = 3,
	/// <summary>
	/// 11 = Stereo 3 | bit 3 (8).
	/// </summary>
	Surround_2Point1 = 11,
	Surround_2_1 = 259,
	/// <summary>
	/// Surround = 7 = Stereo | Mono = 3 | 4.
	/// </summary>
	Surround = 7,
	Surround_3Point1 = 15,
	Surround_4Point0 = 263,
	Surround_4Point1 = 271,
	Surround_2_2 = 1539,
	Surround_Quad = 51,
	Surround_5Point0 = 1543,
	Surround_5Point1 = 1551,
	Surround_5Point0_Back = 55,
	Surround_5Point1_Back = 63,
	Surround_6Point0 = 1799,
	Surround_6Point0_Front = 1731,
	Surround_Hexagonal = 311,
	Surround_3Point1Point2 = 20495,
	Surround_6Point1 = 1807,
	Surround_6Point1_Back = 319,
	Surround_6Point1_Front = 1739,
	Surround_7Point0 = 1591,
	Surround_7Point0_Front = 1735,
	Surround_7Point1 = 1599,
	Surround_7Point1_Wide = 1743,
	Surround_7Point1_Wide_Back = 255,
	Surround_5Point1Point2 = 22031,
	Surround_5Point1Point2_Back = 20543,
	Surround_Octagonal = 1847,
	Surround_Cube = 184371,
	Surround_5Point1Point4_Back = 185871,
	Surround_7Point1Point2 = 22079,
	Surround_7Point1Point4_Back = 185919,
	/// <summary>
	/// This value exceeds the 32-bit range, which the UInt64 underlying type allows.
	/// </summary>
	Surround_7Point2Point3 = 34359825983,
	Surround_9Point1Point4_Back = 186111,
	Surround_9Point1Point6 = 206158616319,
	Surround_Hexadecagonal = 6442710839,
	/// <summary>
	/// This value sets only high bits, above those of every other member.
	/// </summary>
	Surround_Binaural = 6917529027641081856,
	Surround_StereoDownmix = 1610612736,
	Surround_22Point2 = 2164663779327,
}
