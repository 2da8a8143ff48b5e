/*
 * Passes the "-vframes" count formatted in the invariant culture.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments;

public class LimitVideoFramesArgument(int numberOfFrames) : SimpleSwitchArgument("-vframes", numberOfFrames.ToString(CultureInfo.InvariantCulture))
{
}
