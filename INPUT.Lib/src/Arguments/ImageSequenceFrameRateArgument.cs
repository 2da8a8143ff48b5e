/*
 * Sets "-framerate" from a double in the invariant culture, so 29.97 gives "29.97". It is tagged
 * both as an input modifier and as an input frame rate.
 */
using System.Globalization;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

internal class ImageSequenceFrameRateArgument( double framesPerSecond ) : SimpleSwitchArgument( "-framerate",
	framesPerSecond.ToString( CultureInfo.InvariantCulture ) ), IFfmpegInputModifierArgument, IInputFrameRateArgument
{
}
