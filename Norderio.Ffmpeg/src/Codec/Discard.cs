/*
 * Sets levels for discarding packets or frames, from None (-16) to All (48), in steps of 8.
 */
namespace Norderio.Ffmpeg.Codec;

public enum Discard
{
	None = -16,
	Default = 0,
	NonReference = 8,
	BiDirectional = 16,
	NonIntra = 24,
	NonKey = 32,
	All = 48,
}
