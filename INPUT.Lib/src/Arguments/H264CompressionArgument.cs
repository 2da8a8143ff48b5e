/*
 * Zero selects "-qp 0"; any other value selects "-crf" with that value.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments;

internal class H264CompressionArgument( int value )
	: SimpleSwitchArgument( value == 0 ? "-qp" : "-crf", value.ToString( CultureInfo.InvariantCulture ) )
{
}
