/*
 * A stream specifier "a" gives "-c:a"; a blank or whitespace specifier gives plain "-c".
 */
namespace INPUT.Lib.Arguments;

public class CodecArgument : SimpleSwitchArgument
{
	public CodecArgument( string? streamSpecifier, string value )
		: base( $"-c{(string.IsNullOrWhiteSpace(streamSpecifier) ? "" : $":{streamSpecifier}")}", value )
	{
	}
}
