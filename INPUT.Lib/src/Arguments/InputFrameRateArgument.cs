/*
 * "-r" input modifier. The string form is passed as given; the double overload formats
 * invariantly, so 25.0 gives "25".
 */
using System.Globalization;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

public class InputFrameRateArgument(string framesPerSecond) : SimpleSwitchArgument("-r", framesPerSecond), IFfmpegInputModifierArgument, IInputFrameRateArgument
{
	public InputFrameRateArgument(double framesPerSecond)
		: this(framesPerSecond.ToString(CultureInfo.InvariantCulture))
	{
	}
}
