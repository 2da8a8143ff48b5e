/*
 * The parameterless constructor gives a value-only option with an empty Switch. The other
 * constructor sets a switch and clears ValueOnly.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments;

public class BaseArgument : IOption
{
	protected BaseArgument()
	{
		ValueOnly = true;
	}

	protected BaseArgument( string @switch )
	{
		Switch = @switch;
		ValueOnly = false;
	}

	public bool ValueOnly { get; }
	public string Switch { get; } = string.Empty;
	public string Value { get; set; } = string.Empty;
}
