/*
 * Flags for packets; each member is one distinct bit, so members combine with bitwise OR.
 */
namespace Norderio.Ffmpeg.Codec;

[Flags]
public enum PacketFlags
{
	Key = 1 << 0,
	Corrupt = 1 << 1,
	Discard = 1 << 2,
	Trusted = 1 << 3,
	Disposable = 1 << 4,
}
