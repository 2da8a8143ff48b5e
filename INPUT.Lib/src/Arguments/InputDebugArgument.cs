/*
 * Input-side "-debug" switch carrying the given value, marked as an input modifier.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

internal class InputDebugArgument(string value) : SimpleSwitchArgument("-debug", value), IFfmpegInputModifierArgument
{
}
