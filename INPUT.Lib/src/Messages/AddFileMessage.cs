/*
 * Describes a file to add, with optional group, original file name and attached parse result.
 */
using System.IO;
using INPUT.Lib.CalreroParser;

namespace INPUT.Lib.Messages;

public record AddFileMessage(FileInfo File, string? GroupName, string? OriginalFileName)
{
	/// <summary>
	/// Leaves OriginalFileName null.
	/// </summary>
	public AddFileMessage(FileInfo file, string? groupName = null) : this(file, groupName, null)
	{
	}

	public CalreroParseResult? ParseResult { get; init; }
}
