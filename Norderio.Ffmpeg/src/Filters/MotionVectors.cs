/*
 * Flags that combine by bitwise OR; each set bit maps to the short code in its Description.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

[Flags]
public enum MotionVectors
{
	/// <summary>
	/// None has no Description, so it adds no code text.
	/// </summary>
	None = 0x0,

	[Description("pf")]
	ForwardPredictedPFrames = 1 << 0,
	[Description("bf")]
	ForwardPredictedBFrames = 1 << 1,
	[Description("bb")]
	BackwardPredictedBFrames = 1 << 2,
}
