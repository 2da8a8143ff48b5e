/*
 * Input-side "-f" format switch, marked as an input modifier argument.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

internal class ForceInputCodecArgument(string codec) : SimpleSwitchArgument("-f", codec), IFfmpegInputModifierArgument
{
}
