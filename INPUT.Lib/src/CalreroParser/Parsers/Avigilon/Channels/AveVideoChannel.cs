/*
 * Prints the channel as "AveVideoChannel { members }", adding Rotation after the base members.
 */
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

public record AveVideoChannel : AveChannelBase
{
	public double? Rotation { get; init; }

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(AveVideoChannel));
		builder.Append(" { ");
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}
		builder.Append('}');
		return builder.ToString();
	}

	protected override bool PrintMembers(StringBuilder builder)
	{
		if (base.PrintMembers(builder))
		{
			builder.Append(", ");
		}
		builder.Append("Rotation = ");
		builder.Append(Rotation);
		// Returns true because Rotation is always written, so ToString adds a space before the
		// closing brace.
		return true;
	}
}
