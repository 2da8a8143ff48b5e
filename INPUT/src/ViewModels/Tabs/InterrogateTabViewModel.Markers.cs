/*
 * Marker, subclip and external-tool commands for the interrogate tab, each acting on the current
 * file, frame or marked section. Marker navigation scans the marker nodes in References relative
 * to CurrentFrame, then selects the match in FileList and focuses it. Creating a marker or subclip
 * builds a node, lets a dialog edit it, and on confirmation sends an AddNodeMessage with the
 * chosen group, records that group in the workflow options and reloads References. Tool runs go
 * through RunProgram, which logs any exception instead of rethrowing it.
 */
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
using INPUT.ViewModels.Dialogs;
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
		// Without a current frame and file there is nothing to compare against, so the command
		// does nothing.
		if (CurrentFrame is not { } frame || CurrentFile is null) return;

		// Keeps markers whose frame compares below the current one and takes the one whose
		// comparison value is closest to zero.
		var child = References.OfType<MarkerInputNode>()
			.Select(marker => new { marker, markedFrame = marker.SourceFrame })
			.Select(a => new {a, compareValue = Frame.Compare(a.markedFrame, frame)})
			.Where(a => a.compareValue < 0)
			.OrderByDescending(a => a.compareValue)
			.Select(a => a.a.marker)
			.FirstOrDefault();

		// No earlier marker leaves the selection and focus unchanged.
		if (child is null) return;

		FileList.SetSelectedNodes([child]);

		await Focus(child, CancellationToken.None).ConfigureAwait(false);
	}

	protected async Task RunProgram(InterrogateTool tool)
	{
		// Any failure from the tool or its launch is logged here, so the caller's task always
		// completes normally.
		try
		{
			await RunProgramImplementation(tool).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex, "Error running InterrogateTool: {tool}", tool);
		}
	}

	/// <summary>
	/// The nearest marker after the current frame is selected and focused; with none, nothing changes.
	/// </summary>
	private async Task SeekNextMarker()
	{
		if (CurrentFrame is not { } frame || CurrentFile is null) return;

		var child = References.OfType<MarkerInputNode>()
			.Where(marker => Frame.Compare(marker.SourceFrame, frame) > 0)
			.OrderBy(marker => Frame.Compare(marker.SourceFrame, frame))
			.FirstOrDefault();

		if (child is null) return;

		FileList.SetSelectedNodes([child]);

		await Focus(child, CancellationToken.None).ConfigureAwait(false);
	}

	/// <summary>
	/// Marks the current frame: the mark dialog names the marker and its group, and the file list takes it.
	/// </summary>
	private async Task CreateMarker()
	{
		// A marker needs a frame, a file and its node; missing any of them makes this a no-op.
		if (CurrentFrame is not { } frame || CurrentFile is not { } file || CurrentFileNode is not { } node) return;

		// The marker points at the stream shown when the file has one, else at the node itself.
		var sourceId = node is FileInputNode fileNode && fileNode.Streams.FirstOrDefault(x => x.Stream.Index == frame.StreamIndex) is { } stream
			? stream.Id
			: node.Id;
		// Index and OriginalFilePath are copied from the file so the marker lines up with its
		// source entry.
		MarkerInputNode marker = new(file, frame, Messenger) { Index = file.Index, OriginalFilePath = file.OriginalFilePath, SourceId = sourceId };

		// The dialog edits the marker's own metadata object, so its defaults start from the new
		// marker.
		var dialogVm = ActivatorUtilities.CreateInstance<MarkFrameViewModel>(_ServiceProvider, marker.NodeMetadata);
		// A cancelled dialog drops the marker before anything is sent or saved.
		if (!await DialogService.ShowDialog(dialogVm).ConfigureAwait(false)) return;

		marker.NodeMetadata.ReplaceWith(dialogVm.Metadata);
		marker.TimelineIndicatorColor = dialogVm.MarkerColor;
		// The chosen group is stored as the last marker folder so the next dialog can start from
		// it.
		_WorkflowOptions.Update(CreateLastMarkerFolderUpdate(dialogVm.Group));
		Messenger.Send(new AddNodeMessage(marker, dialogVm.Group));

		// References are reloaded after the node is sent so the new marker can be part of the
		// list, then the marks are redrawn at the marked frame.
		ReloadReferences();
		SetMarks(frame);
	}

	/// <summary>
	/// Makes a subclip of the current marked section: inclusive starts it at the mark-in's key frame, otherwise
	/// at the marked frame. The subclip dialog names it and its group, and the file list takes it.
	/// </summary>
	private async Task CreateSubclip(bool inclusive)
	{
		// Both a mark-in and a mark-out must be set, otherwise no subclip is made.
		if (CurrentFile is not { } file || CurrentFileNode is not { } node ||
		    GetCurrentMarkedSection() is not { MarkIn: { } markIn, MarkOut: { } markOut } section) return;

		// With no current metadata the seek mode falls back to its default value.
		INPUT.Lib.Models.Subclip subclip = new(CurrentMetadata?.SeekMode ?? default, markIn.KeyFrame, markIn.DistanceToTargetFrame,
			inclusive ? markIn.KeyFrame : markIn.MarkedFrame, markOut, file.SourceFilePath, section.StreamIndex)
		{
			SourceInputNodeId = node.Id,
		};
		SubclipInputNode subclipNode = new(subclip, file, StringLocalizer, Messenger, node.InputFrameRate, parentMetadata: node.NodeMetadata);

		var dialogVm = ActivatorUtilities.CreateInstance<CreateSubclipViewModel>(_ServiceProvider, subclip, subclipNode.NodeMetadata);
		// Cancelling discards the subclip and its node without sending anything.
		if (!await DialogService.ShowDialog(dialogVm).ConfigureAwait(false)) return;

		subclip.Name = dialogVm.Name;
		subclip.Description = dialogVm.Description;
		subclipNode.NodeMetadata.ReplaceWith(dialogVm.Metadata);
		subclipNode.TimelineIndicatorColor = dialogVm.SubclipColor;
		_WorkflowOptions.Update(x => x.LastSubclipFolder = dialogVm.Group);
		Messenger.Send(new AddNodeMessage(subclipNode, dialogVm.Group));

		ReloadReferences();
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
		// With no resume point stored, playback position is left alone.
		if (ResumeMark is not { } resumeTime) return;

		// The node's frame rate goes along with the time, and may be null when no file node is
		// current.
		await VideoPlayerViewModel.Seek(resumeTime, CurrentFileNode?.InputFrameRate).ConfigureAwait(false);
	}

	public async ValueTask<BaseFileInputNode?> FocusedOrHostFileInputNodeAsync(BaseInputNode requestNode)
	{
		// Subclips, subclip streams and markers resolve to the file node that hosts them; any
		// other node counts only if it is itself a file node.
		var node = (requestNode as SubclipInputNode is { } subclipInputNode)
			? FileList.GetFileInputNodeFromSubclip(subclipInputNode)
			: (requestNode as SubclipStreamInputNode is { } subclipStreamNode)
				? FileList.GetFileInputNodeFromSubclip(subclipStreamNode)
				: (requestNode is MarkerInputNode markerInputNode)
					? FileList.GetFileInputNodeFromMarkerInputNode(markerInputNode)
					: requestNode as BaseFileInputNode;

		// A node with no host file yields null and nothing is focused.
		if (node is null) return null;

		// Focus runs through the task runner, and the node is returned only after focusing has
		// finished.
		await _TaskRunner.RunAsync(() => Focus(node, CancellationToken.None)).ConfigureAwait(false);

		return node;
	}
}
