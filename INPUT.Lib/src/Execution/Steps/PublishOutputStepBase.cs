/*
 * Hands the output file produced by earlier steps to a subclass's Publish. It fails instead when
 * any earlier step failed or when no earlier step reports a non-empty output path.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using System.IO;
using ExecutionContext = INPUT.Lib.Execution.ExecutionContext;

namespace INPUT.Lib.Execution.Steps;

public abstract class PublishOutputStepBase : ExecutionStep
{
	/// <summary>
	/// A new Guid is made once per process and serves as an object key for the output node data in
	/// the context.
	/// </summary>
	public static object OutputNodeDataKey { get; } = Guid.NewGuid();

	protected abstract void Publish(OutputData outputData);

	protected override Task ExecuteImpl(ExecutionContext context)
	{
		if (context.GetPreviousSteps(this).Any(x => x.State == ExecutionState.Failed))
		{
			State = ExecutionState.Failed;
			return Task.CompletedTask;
		}

		// Only the first earlier step that exposes an output path is used.
		string? outputPath = context.GetPreviousSteps(this).OfType<IHaveOutputPath>().FirstOrDefault()?.OutputPath;

		if (outputPath is not { Length: > 0 })
		{
			State = ExecutionState.Failed;
			return Task.CompletedTask;
		}

		// The result of TryGetData is not checked, so Publish gets whatever outputData holds after
		// the call.
		context.TryGetData(OutputNodeDataKey, out FfmpegOutputNodeData? outputData);
		Publish(new OutputData(new FileInfo(outputPath), outputData));
		State = ExecutionState.Success;

		return Task.CompletedTask;
	}
}
