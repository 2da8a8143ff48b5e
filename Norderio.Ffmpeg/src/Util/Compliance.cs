/*
 * Compliance levels ordered from VeryStrict (2) down to Experimental (-2).
 */
namespace Norderio.Ffmpeg.Util;

public enum Compliance : int
{
	VeryStrict = 2,
	Strict = 1,
	Normal = 0,
	Unofficial = -1,
	Experimental = -2,
}
