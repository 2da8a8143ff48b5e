using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using INPUT.Views.Dialogs;
using Microsoft.Extensions.Logging;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using INPUT.Models;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Key = System.Windows.Input.Key;

using Frame = INPUT.Lib.Models.Framing.Frame;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase,
	IDisposable,
	IRecipient<RequestInterrogateMessage>,
	IRecipient<HotKeyClickedMessage>,
	IRecipient<InterrogatedFileRemovedMessage>,
	IRecipient<NodeSettingsUpdated>,
	IRecipient<ReloadMetadataMessage>,
	IRecipient<ApplicationShutDownMessage>,
	IRecipient<InputRemovedMessage>,
	IRecipient<ExportMetadataMessage>,
	IRecipient<RequestTabChangeMessage>,
	IRecipient<ProjectSettingsChangedMessage>,
	IRecipient<SeekToPositionMessage>,
	IRecipient<InterrogateListContextChanged>,
	IRecipient<ProjectLoadedMessage>,
	IWaveformPlayer
{
	private async Task FocusMarker()
	{
		if (CurrentFrame is not { } frame || CurrentFile is null) return;

		// Only markers whose source frame compares before the current frame are kept, so a marker
		// on the current frame is never picked.
		var child = References.OfType<MarkerInputNode>()
			.Select(marker => new { marker, markedFrame = marker.SourceFrame })
			.Select(a => new {a, compareValue = Frame.Compare(a.markedFrame, frame)})
			.Where(a => a.compareValue < 0)
			.OrderByDescending(a => a.compareValue)
			.Select(a => a.a.marker)
			.FirstOrDefault();

		// With no earlier marker, the selection and focus stay unchanged.
		if (child is null) return;

		// The list selection is set before focusing so both point at the same marker.
		FileList.SetSelectedNodes([child]);

		await Focus(child, CancellationToken.None).ConfigureAwait(false);
	}

	/// <summary>
	/// Runs the outside tool on the file being interrogated, at the current frame.
	/// </summary>
	private Task RunProgramImplementation(InterrogateTool tool) =>
		CurrentFile?.SourceFilePath is { } sourceFile
			? _InterrogateTabToolExecutionService.RunProcess(tool, sourceFile, CurrentFrame)
			: Task.CompletedTask;

	private async Task ResumeMarkImplementation()
	{
		// Without a saved resume point this does nothing.
		if (ResumeMark is not { } resumeTime) return;

		// The frame rate may be null when no file node is current.
		await VideoPlayerViewModel.Seek(resumeTime, CurrentFileNode?.InputFrameRate).ConfigureAwait(false);
	}

	/// <summary>
	/// Clips, streams and markers resolve to the file that holds them, and a plain file node
	/// resolves to itself. Any other node type gives null and nothing is focused.
	/// </summary>
	public async ValueTask<BaseFileInputNode?> FocusedOrHostFileInputNodeAsync(BaseInputNode requestNode)
	{
		var node = (requestNode as SubclipInputNode is { } subclipInputNode)
			? FileList.GetFileInputNodeFromSubclip(subclipInputNode)
			: (requestNode as SubclipStreamInputNode is { } subclipStreamNode)
				? FileList.GetFileInputNodeFromSubclip(subclipStreamNode)
				: (requestNode is MarkerInputNode markerInputNode)
					? FileList.GetFileInputNodeFromMarkerInputNode(markerInputNode)
					: requestNode as BaseFileInputNode;

		if (node is null) return null;

		// Focus runs through the task runner, and the node is returned only after focusing
		// finishes.
		await _TaskRunner.RunAsync(() => Focus(node, CancellationToken.None)).ConfigureAwait(false);

		return node;
	}
}
