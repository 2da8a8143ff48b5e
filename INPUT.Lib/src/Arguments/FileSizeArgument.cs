/*
 * Passes "-fs" with the size limit formatted in the invariant culture.
 */
using System.Globalization;

namespace INPUT.Lib.Arguments;

internal class FileSizeArgument : SimpleSwitchArgument
{
	public FileSizeArgument( long maxSize )
		: base( "-fs", maxSize.ToString( CultureInfo.InvariantCulture ) )
	{
	}
}
