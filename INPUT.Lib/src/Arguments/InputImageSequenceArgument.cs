/*
 * An InputFileArgument subtype with no added members or behaviour.
 */
namespace INPUT.Lib.Arguments;

internal class InputImageSequenceArgument( string filePath ) : InputFileArgument( filePath )
{
}
