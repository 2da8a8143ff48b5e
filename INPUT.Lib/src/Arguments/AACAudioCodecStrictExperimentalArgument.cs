/*
 * Stands for ffmpeg's fixed "-strict experimental" switch and value pair.
 */
namespace INPUT.Lib.Arguments;

internal class AACAudioCodecStrictExperimentalArgument() : SimpleSwitchArgument("-strict", "experimental")
{
}
