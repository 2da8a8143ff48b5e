/*
 * Aspect switch with value "width:height"; for example, 16 and 9 give "16:9".
 */
namespace INPUT.Lib.Arguments;

internal class DarArgument( int width, int height ) : SimpleSwitchArgument( "-aspect", $"{width}:{height}" )
{
}
