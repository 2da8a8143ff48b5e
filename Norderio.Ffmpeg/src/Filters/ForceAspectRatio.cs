/*
 * Each member holds its filter option text in a Description attribute; Decrease and Increase get
 * values 1 and 2 implicitly.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

public enum ForceAspectRatio
{
	[Description("")]
	Disable = 0,
	[Description("decrease")]
	Decrease,
	[Description("increase")]
	Increase,
}
