/*
 * A stream index gives "-itsscale:N", for example ":1" for index 1; without one it is plain
 * "-itsscale".
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

public class ItsScaleArgument(string framesPerSecond, int? streamIndex = null) : SimpleSwitchArgument($"-itsscale{(streamIndex.HasValue ? $":{streamIndex.Value}" : string.Empty)}", framesPerSecond), IFfmpegInputModifierArgument
{
}
