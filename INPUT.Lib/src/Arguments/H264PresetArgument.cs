/*
 * Passes the given string unchanged as the "-preset" value.
 */
namespace INPUT.Lib.Arguments;

internal class H264PresetArgument( string value )
	: SimpleSwitchArgument( "-preset", value )
{
}
