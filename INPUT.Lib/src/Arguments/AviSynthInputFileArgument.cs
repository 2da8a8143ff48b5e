/*
 * An InputFileArgument subtype with no added members or behaviour.
 */
namespace INPUT.Lib.Arguments;

internal class AviSynthInputFileArgument( string filePath ) : InputFileArgument( filePath )
{
}
