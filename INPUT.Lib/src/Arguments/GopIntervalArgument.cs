/*
 * Passes the "-g" interval formatted in the invariant culture.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments;

internal class GopIntervalArgument(int interval) : SimpleSwitchArgument("-g", interval.ToString(CultureInfo.InvariantCulture))
{
}
