/*
 * Sets -q:v to an integer quality value formatted in invariant culture.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments
{
    internal class WmvCompressionArgument : SimpleSwitchArgument
    {
        public WmvCompressionArgument(int value) : base("-q:v", value.ToString(CultureInfo.InvariantCulture)) { }
    }
}
