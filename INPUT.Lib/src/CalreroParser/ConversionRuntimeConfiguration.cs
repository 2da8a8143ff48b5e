/*
 * Holds one runtime switch for conversion, PreferParsedFormats, off by default.
 */
namespace INPUT.Lib.CalreroParser;

public class ConversionRuntimeConfiguration 
{
	public bool PreferParsedFormats { get; set; } = false;
}
