/*
 * Stores values in the execution context for later steps to read by these constant keys. It stores
 * the earliest file date among the graph's root input nodes. When there is exactly one root input,
 * it also stores that node's narrative report text.
 */
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;

using ExecutionContext = INPUT.Lib.Execution.ExecutionContext;

namespace INPUT.Lib.Execution.Steps;

public class SetOutputPropertiesStep : ExecutionStep
{
	public const string OutputFileDates = nameof(OutputFileDates);
	public const string OutputNotes = nameof(OutputNotes);

	public ExecutionGraph Graph { get; }

	public SetOutputPropertiesStep(ExecutionGraph graph)
	{
		Graph = graph ?? throw new ArgumentNullException(nameof(graph));
	}

	protected override Task ExecuteImpl(ExecutionContext context)
	{
		SetDate(context);
		SetNotes(context);

		return Task.CompletedTask;
	}

	private void SetDate(ExecutionContext context)
	{
		// TFS 3165: Clip dates should be earliest date from all sources
		// TFS 3146: Multi clip output files should use earliest date
		DateTime? dateTime = Graph.GetRootItems().OfType<BaseInputNodeData>()
			.Select(x => x.FileDateTime).Where(x => x.HasValue).OrderBy(x => x).FirstOrDefault();

		// OrderBy on nullable dates puts the earliest first. If no root has a date, FirstOrDefault
		// yields null and nothing is stored.
		if (dateTime.HasValue)
		{
			context.SetData(OutputFileDates, dateTime.Value);
		}
	}

	private void SetNotes(ExecutionContext context)
	{
		List<BaseInputNodeData> roots = Graph.GetRootItems().OfType<BaseInputNodeData>().ToList();

		// Notes come only from a single root; with several roots none are set, and whitespace-only
		// text is ignored.
		if (roots is { Count: 1 } && roots[0] is { } node)
		{
			string? notes = node.NodeMetadata.GetNarrativeReportText();

			if (notes is not null && !string.IsNullOrWhiteSpace(notes))
			{
				context.SetData(OutputNotes, notes);
			}
		}
	}
}
