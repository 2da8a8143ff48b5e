/*
 * Holds an ordered list of filter-graph nodes and gives ffmpeg the path of a script file instead
 * of the graph text. Add, ReplaceArgument and RemoveLabel change the nodes and their link labels.
 * The next read of Value serializes those changes.
 */
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Arguments;

public class FilterComplexArgument(ILogger<FilterComplexArgument> logger) : IHaveSingleOutputModifierArguments
{
	public required string Path { get; init; }
	public required List<IComplexFilterArgument> FilterArguments { get; init; }
	public string Switch { get; } = "-filter_complex_script";
	public bool ValueOnly { get; }

	private string? WrittenValue { get; set; }

	public string Value
	{
		get
		{
			// Joins the nodes' filters with ';'. WrittenValue starts null, so the first read
			// always writes the file and logs; a later read with identical text skips the disk.
			string val = GetFilterComplexValue(FilterArguments);
			if (val != WrittenValue)
			{
				WrittenValue = val;
				logger.InfoWroteFilterScript(Path, val);
				File.WriteAllText(Path, val );
			}

			return Path;
		}
		set
		{
		}
	}

	public IEnumerable<IOption> GetOutputModifierArguments()
	{
		yield return this;
	}

	/// <summary>
	///     Removes the entirety of a branch of the filter chain leading up to the label
	/// </summary>
	public void RemoveLabel( IFfmpegFilterComplexLinkLabel label )
	{
		Queue<IFfmpegFilterComplexLinkLabel> labelsToRemove = new();
		labelsToRemove.Enqueue( label );
		while (labelsToRemove.Count > 0)
		{
			IFfmpegFilterComplexLinkLabel currentLabel = labelsToRemove.Dequeue();
			// Walks backwards so RemoveAt does not shift entries not yet visited. Example: A
			// outputs [x], B reads [x] and outputs [y]. Removing [y] empties B, so B goes and [x]
			// is queued; then A goes if [x] was its only output.
			for (int i = FilterArguments.Count - 1; i >= 0; i--)
			{
				IComplexFilterArgument argument = FilterArguments[i];
				if (!argument.Outputs.Remove( currentLabel )) continue;
				if (argument.Outputs.Count == 0)
				{
					foreach (IFfmpegFilterComplexLinkLabel outputLabel in argument.Inputs)
						labelsToRemove.Enqueue( outputLabel );

					FilterArguments.RemoveAt( i );
				}
			}
		}
	}

	private static string GetFilterComplexValue( IEnumerable<IComplexFilterArgument> filterArguments )
	{
		return string.Join( ';', filterArguments.Select( x => x.GetFilter() ) );
	}

	public void Add( IComplexFilterArgument argument )
	{
		IComplexFilterArgument? lastArgument = FilterArguments.LastOrDefault();
		// The first node keeps its own inputs; each later one has its inputs replaced by the
		// previous node's outputs.
		if (lastArgument != null)
		{
			argument.Inputs.Clear();
			argument.Inputs.AddRange( lastArgument.Outputs );
		}

		FilterArguments.Add( argument );
	}

	public void ReplaceArgument( IComplexFilterArgument toReplace, IComplexFilterArgument replacement )
	{
		if (FilterArguments.IndexOf( toReplace ) >= 0)
		{
			FilterArguments.Replace( toReplace, replacement );
			replacement.Inputs.AddRange( toReplace.Inputs );
			replacement.Outputs.AddRange( toReplace.Outputs );
		}
	}
}
