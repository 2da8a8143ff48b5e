/*
 * Exception that WriteParsedFile throws when a reference frame fails the SPS check.
 */
namespace INPUT.Lib.CalreroParser.Parsers.EXEUI;

internal class InvalidFrameException : Exception
{
	public InvalidFrameException(string message) : base(message) { }

	public InvalidFrameException(string message, Exception innerException) : base(message, innerException) { }

	public InvalidFrameException() { }
}
