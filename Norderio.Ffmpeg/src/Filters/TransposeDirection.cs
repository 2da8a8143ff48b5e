/*
 * Transpose directions with explicit values 0–3, each paired with its filter option text in
 * Description.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

public enum TransposeDirection
{
	[Description("cclock_flip")]
	CounterClockwiseFlip = 0,
	[Description("clock")]
	Clockwise = 1,
	[Description("cclock")]
	CounterClockwise = 2,
	[Description("clock_flip")]
	ClockwiseFlip = 3,
}
