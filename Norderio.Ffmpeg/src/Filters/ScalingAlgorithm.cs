/*
 * Lists scaling algorithms for a filter option. Default is 0 and each later member is one higher,
 * up to BicubicSpline at 11. Each Description holds the option text for that member.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg.Filters;

public enum ScalingAlgorithm
{
	[Description("")]
	Default = 0,
	[Description("fast_bilinear")]
	FastBilinear,
	[Description("bilinear")]
	Bilinear,
	[Description("bicubic")]
	Bicubic,
	[Description("experimental")]
	Experimental,
	[Description("neighbor")]
	Neighbor,
	[Description("area")]
	Area,
	[Description("bicublin")]
	BicubicLinear,
	[Description("gauss")]
	Gaussian,
	[Description("sinc")]
	Sinc,
	[Description("lanczos")]
	Lanczos,
	[Description("spline")]
	BicubicSpline,
}
