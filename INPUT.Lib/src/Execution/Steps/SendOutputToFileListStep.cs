/*
 * Sends the path of the published output file to the input file list group set in Group. It also
 * sends the date and notes that were stored in the context under SetOutputPropertiesStep's keys.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;

namespace INPUT.Lib.Execution.Steps;

public class SendOutputToFileListStep : PublishOutputStepBase
{
	private readonly IMessenger _messenger;

	public SendOutputToFileListStep(IMessenger messenger)
	{
		_messenger = messenger;
	}

	private DateTime? DateTime { get; set; }

	private string? Notes { get; set; }

	public OutputGroup Group { get; set; }

	protected override void Publish(OutputData outputData)
	{
		_messenger.Send(new SendOutputToInputFileGroupMessage(outputData.OutputFile.FullName, Group)
		{
			Timestamp = DateTime,
			Notes = Notes
		});
	}

	protected override Task ExecuteImpl(ExecutionContext context)
	{
		// The string keys equal SetOutputPropertiesStep's constants. A stored default DateTime is
		// treated as no date, so the message Timestamp stays null.
		DateTime = context.TryGetData("OutputFileDates", out DateTime? date) && date.GetValueOrDefault() != default ? date : null;
		Notes = context.TryGetData("OutputNotes", out string? notes) ? notes : null;

		// The date and notes must be read before base.ExecuteImpl, because Publish is called from
		// there.
		return base.ExecuteImpl(context);
	}
}
