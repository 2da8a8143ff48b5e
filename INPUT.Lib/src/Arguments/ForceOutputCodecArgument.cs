/*
 * Output-side "-f" switch; unlike the input variant, it is no input modifier.
 */
namespace INPUT.Lib.Arguments;

public class ForceOutputCodecArgument(string codec) : SimpleSwitchArgument("-f", codec)
{
}
