/*
 * Passthrough modes for transpose, numbered 0–2, each with its option text.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

public enum TransposePassthrough
{
	[Description("none")]
	None = 0,
	[Description("portrait")]
	Portrait,
	[Description("landscape")]
	Landscape,
}
