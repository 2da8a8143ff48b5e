/*
 * Gives library codec identifiers as a uint enum with explicit values, so a value keeps its exact
 * number when converted to or from the unsigned int the NativeTypeName attribute names.
 */
namespace Norderio.Ffmpeg.Codec;

[NativeTypeName("unsigned int")]
public enum CodecId : uint
{
	None = 0x0,

	H263 = 4,
	Mpeg4 = 12,
	RawVideo = 13,
	H264 = 27,
	Png = 61,
	Bmp = 78,
	Gif = 97,
	Hevc = 173,
	Imm4 = 232,
	Imm5 = 242,

	/// <summary>
	/// Audio identifiers begin at 65536, above every video member listed here.
	/// </summary>
	PcmS16LE = 65536,
	PcmS16BE = 65537, // Big Endian
	PcmMulaw = 65542, // Mu-Law
	PcmAlaw = 65543,
	PcmSga = 65572,
	AdpcmG726 = 69643,
	AmrNb = 73728,
	Mp3 = 86017,
	Aac = 86018,
	Ac3 = 86019,
	Qdm2 = 86035,

	WebVtt = 94226,

	BinText = 98307,
	WrappedFrame = 135169,
}
