using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Services.Workflows;
using INPUT.Themes;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Controls;
using Input = INPUT.Lib.Models.Drawing.Input;
using Path = System.IO.Path;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel
{
	/// <summary>
	///     Navigates forward to the next marker with a higher timeline position than the current frame.
	/// </summary>
	async Task SeekNextMarker()
	{
		var currentFrame = CurrentFrame;

		if (currentFrame is null)
			return;

		// Determine whether we should move forward to the next frame (if timeline is already at a marker)
		var isAtMarker = InputPoints
			.Any(x =>
			{
				// A marker counts only when its frame has the same byte position as the current
				// frame, not just the same index.
				if (x is MarkerInputNode { SourceFrame: var sourceFrame }
				    && sourceFrame is not null)
					return sourceFrame.BytePosition == currentFrame.BytePosition;

				if (x is ISubclipNode
				    {
					    Subclip.StartingFrame: { } startingFrame,
					    Subclip.EndingFrame: { } endingFrame,
				    })
				{
					var startIndex = startingFrame.Index;
					var endIndex   = endingFrame.Index;

					// A subclip counts when the current frame falls anywhere in its range, both
					// ends included.
					return startIndex <= currentFrame.Index && currentFrame.Index <= endIndex;
				}

				return false;
			});

		// If the timeline is already at a marker, move forward to the next frame
		if (isAtMarker)
		{
			// Get the next frame
			var nextFrame = await CurrentFile!.Index.GetNextFrameAsync(currentFrame);

			// If we are back where we started, break
			if (nextFrame is null || currentFrame.Index == nextFrame.Index)
				return;

			// Starting from the following frame keeps the search from landing on the marker the
			// timeline is already at.
			currentFrame = nextFrame;
		}

		// Determine the offsets of the markers and subclips
		var indices = InputPoints
			.Select(x =>
			{
				// Markers map to their frame index; markers without a frame map to int.MinValue, so
				// the greater-than filter below drops them.
				if (x is MarkerInputNode markerNode)
					return markerNode.SourceFrame?.Index ?? int.MinValue;

				// Subclips give their start index.
				if (x is ISubclipNode { Subclip.StartingFrame.Index: var i })
					return i;

				return int.MaxValue;
			});

		// Picks the smallest candidate past the current frame; with no candidate the value is
		// int.MaxValue.
		var nextIndex = indices.Where(x => x > currentFrame.Index)
			.DefaultIfEmpty(int.MaxValue)
			.Min();

		// Get the next frame
		if (CurrentFile!.Index.IndexBuilt)
			currentFrame = CurrentFile!.Index.GetFrame(nextIndex);
		else currentFrame = (await CurrentFile!.Index.GetNextFrameAsync(currentFrame) ?? currentFrame)!;

		// Seek to the next frame
		await SeekToFrame(currentFrame);

		// Seek the audio as well
		await SeekWaveformToPosition(null, currentFrame.Time);
	}

	async Task CreateMarker()
	{
		var currentFrame = CurrentFrame;
		var currentFile  = CurrentFile;

		// Validate that the current time is valid
		if (currentFrame is null || currentFile is null) return;

		// Validate that the file has a media node
		if (CurrentFileNode is null) return;

		BaseInputNode? baseNode = CurrentFileNode;

		// Some output types cannot be marked
		if (baseNode.OutputTypes == NodeDataTypes.Audio)
			return;

		// Only files that carry both video and audio get the single-frame check.
		if (baseNode is FileInputNode
		{
			OutputTypes: NodeDataTypes.Video | NodeDataTypes.Audio,
		} fileNode)
		{
			// Takes the stream whose index equals the stream of the first video frame.
			var stream = fileNode.Streams
				.FirstOrDefault(x => x.Stream.Index == CurrentFile!.Index.GetFirstStreamFrameIndex(Input.Video)?.Stream.Index);

			// Don't mark a file whose stream consists of a single frame
			if (stream is not null
			    && currentFile.Index.GetAllStreamFrames(stream.Stream.Index).Count() == 1)
				return;
		}

		// Determine the stream name
		var streamName = baseNode.GetStreamName(currentFrame);

		// Determine the date time of the frame
		var frameTime = _FileDateTimeFinder.GetFrameTime(baseNode, currentFrame, currentFile.Metadata);
		// A stream node without a file node throws here, before the marker is built.
		var aggregateInfo = baseNode switch
		{
			BaseFileInputNode b   => b.AggregateInfo,
			StreamInputNode { FileNode: not null } s => s.FileNode.AggregateInfo,
			_                     => throw new InvalidOperationException(Strings.Workflow_MarkWithoutFile),
		};

		var nodeId = baseNode.Id;

		// For a file node, the marker points at its first video stream when there is one, so it
		// refers to the video rather than the whole file.
		if (baseNode is FileInputNode fileInputNode
		    && fileInputNode.Streams.FirstOrDefault(x => x.OutputTypes == NodeDataTypes.Video) is { } videoNode)
			nodeId = videoNode.Id;

		MarkerInputNode marker = new(CurrentFile, CurrentFrame)
		{
			IsActive = true, Index = currentFile.Index, OriginalFilePath = CurrentFile.OriginalFilePath,
			HasFormatDateTime = CurrentFileNode.HasFormatDateTime, AggregateInfo = aggregateInfo,
			SourceId = nodeId,
		};

		// FileDateTime and OriginalDateTime are left unset when no frame time is found.
		if (frameTime is not null)
			marker.FileDateTime = marker.OriginalDateTime = frameTime.Value;

		// DateTime values use the standard format with 'T' turned into a space; other formattable
		// values use the invariant culture, and null stays null.
		var frameTimeString = _FileDateTimeFinder.GetFrameTime(currentFrame, baseNode, currentFile) switch
		{
			DateTime d                                                     => d.ToString(Strings.StandardDateTimeFormat).Replace('T', ' '),
			IFormattable f                                                 => f.ToString(null, CultureInfo.InvariantCulture),
			{ } o                                                          => o.ToString(),
			_                                                              => null,
		};

		marker.NodeMetadata.SetMarkerTimestamp(frameTimeString);

		var typeStringValue                     = StringLocalizer.GetString(LocalizationKey.NodeMetadata_Type_Marker_Text);
		marker.NodeMetadata.SetType(typeStringValue);

		var file = new FileInfo(currentFile.OriginalFilePath);

		// Name the parent file, including the stream if there is one
		if (!string.IsNullOrEmpty(streamName))
			marker.NodeMetadata.SetParentFile(string.Concat(file.Name, "", streamName, ""));
		else
			marker.NodeMetadata.SetParentFile(file.Name);

		// Determine the group to place the metadata in
		var groupName = _WorkflowOptions.CurrentValue.LastMarkerFolder;

		// Auto naming skips the dialog, so the title, color and group come from settings.
		if (!_InterrogateSettings.CurrentValue.AutoNameMarkers)
		{
			// Mark where the user wants it
			var dialogVm = ActivatorUtilities.CreateInstance<MarkFrameViewModel>(_ServiceProvider, marker.NodeMetadata);

			// Cancelling the dialog returns before the last marker folder is saved or the marker
			// is sent.
			if (!await DialogService.ShowDialog(dialogVm).ConfigureAwait(false))
				// User did not mark
				return;

			// Keep metadata updated
			marker.NodeMetadata.ReplaceWith(dialogVm.Metadata);
			marker.TimelineIndicatorColor = dialogVm.MarkerColor;

			groupName = dialogVm.Group;
		}
		else
		{
			// This is the frame index +1 if user doesn't want them to count from 0.
			var frameIndex = currentFrame.Index + (_AppSettings.CurrentValue.CountFramesFromZero ? 0 : 1);

			// Automatically enter text
			var frameText = $"{StringLocalizer.GetString(LocalizationKey.Marker_AutoName_Frame)}{frameIndex}";

			// Create the marker
			List<string> parts =
			[
				baseNode.GetAutoMarkerName(), GetTimeText(currentFrame, baseNode, currentFile), frameText,
			];

			// Aggregate the title and set the markers color
			var title = string.Join(SupportedFileFormatsBase.Default.MarkerNameDelimiter, parts.Where(x => !string.IsNullOrWhiteSpace(x)));
			marker.NodeMetadata.SetTitle(title);
			// The default color comes from a text setting parsed by the WPF color converter.
			marker.TimelineIndicatorColor =
				(System.Windows.Media.ColorConverter.ConvertFromString(_AppSettings.CurrentValue.DefaultMarkerColor) as System.Windows.Media.Color?).ToInputColor();
		}

		// Save metadata to the workflow options
		_WorkflowOptions.Update(x => x.LastMarkerFolder = groupName);

		// The GPS fix at the frame time wins; the parent node's stored location is the fallback.
		var gpsIndex = currentFile.GpsIndex;
		var gpsLocation = gpsIndex?.GetTimestampedGpsLocation(
			currentFrame,
			_TimeZoneProvider.Current);

		marker.NodeMetadata.SetLocationLatLong(gpsLocation
		                                ?? baseNode.NodeMetadata.GetLocationLatLong());
		marker.NodeMetadata.SetLocationName(baseNode.NodeMetadata.GetLocationName());
		marker.NodeMetadata.SetLocationAddress(baseNode.NodeMetadata.GetLocationAddress());
		marker.NodeMetadata.SetNodeHasContentWarning(baseNode.NodeMetadata.GetNodeHasContentWarning());

		// Show the marker
		Messenger.Send(new AddNodeMessage(marker, groupName));

		// The image file is created after the marker is sent, so the marker is already in the
		// workflow while its image is still pending.
		await marker.GenerateImageFile().ConfigureAwait(false);

		marker.IsActive = false;
		ReloadReferences();
		// The marks are set again at the frame where the marker was made, so the new marker is
		// shown.
		SetMarks(currentFrame); // Re-set the marks to make the new marker visible
	}

	async Task CreateSubclip(IInputNode? start = null, IInputNode? end = null,
		SourceType sourceType = SourceType.Unknown, bool createExportGroup = false)
	{
		// Use the node index to get the nodes, but ensure that the actually reference the same instance
		start ??= CurrentFileNode.GetSubclipStartNodes(_NodeGraph).FirstOrDefault();

		// An end node is chosen only when the caller gave none.
		if (end is null)
		{
			var endNodes = CurrentFileNode.GetSubclipEndNodes(_NodeGraph);

			// Get the first ending node that follows the start node
			end = start is null
				// No start yet, so go with the first ending node
				? endNodes.FirstOrDefault()
				// Ensure that the ending node comes after that starting node
				: endNodes.FirstOrDefault(x => start.Index - 1 < x.Index);

			// Default to the least if there are keyframes that need to be included
			if (end is MarkerInputNode { IncludePreviousKeyFrames: true }
			    && CurrentFileNode.GetLowestIncludedFrameIndex(_NodeGraph) is { } leastIndex)
				end = new DummyInputNode(leastIndex);
		}

		// With no start node, the start falls back to the I-frame at, before or after the
		// configured start index.
		var foundStart = start?.SourceFrame ?? CurrentFileIndex.GetIFrameIndexOrAtBeforeOrAfterInvalidationIndex(_AppSettings.CurrentValue.StartIndex);
		// With the index not built, a missing end node leaves the end null; the validity check
		// further down then uses the last frame.
		var foundEnd   = CurrentFileIndex.IndexBuilt
			? end?.SourceFrame ?? CurrentFile!.Index.GetIFrameOrMarkerIndex(CurrentFile.Index.TotalFrames - _EndIndexOffset)
			: end?.SourceFrame;

		// Applies only when the start marker includes previous key frames and the file extension
		// matches a primary file type, compared ignoring case.
		if (start is MarkerInputNode { IncludePreviousKeyFrames: true }
		    && CurrentFileNode.GetLowestIncludedFrameIndex(_NodeGraph)?.Index is { } leastFrameIndex
		    && foundEnd is { } iframe
		    && SupportedFileFormatsBase.Default.PrimaryFileTypes.Any(x =>
			    string.Equals(Path.GetExtension(CurrentFile!.OriginalFilePath), x, StringComparison.CurrentCultureIgnoreCase)))
		{
			// Create a virtual end frame that is far back enough to include an iframe after the found iframe
			foundEnd = new OffsetFrame(
				leastFrameIndex,
				(int) (iframe.Index + CurrentFile!.Index.GetTotalAverageIFrameInterval(
					CurrentFile!.Index.GetFirstStreamFrameIndex(Input.Video)?.Stream.Index)));
		}

		// No reason to even try if indexing rules that out
		if (CurrentFileIndex.AreFramesBehindByteCount(_AppSettings.CurrentValue.MinBytes))
			throw new FormatException(
				string.Format(Strings.Main_OpenFile_FormatException3_Text,
					_AppSettings.CurrentValue.MinDuration));

		if (foundEnd is OffsetFrame offsetFrame)
		{
			// May need to index
			do
			{
				try
				{
					// The lookup index is clamped to at least 1 below, so a small end index never
					// goes to zero or below.
					var endIndex = offsetFrame.OriginalFrame.Index;

					// The end frame is kept only once the I-frame found near its original index
					// reaches the offset index; otherwise it is null and the loop runs again.
					foundEnd = CurrentFile!.Index
						.GetIFrameOrMarkerIndex(Math.Max(1, endIndex - _EndIndexOffset))
						.Index >= offsetFrame.Index
							? offsetFrame.OriginalFrame
							: null;
				}
				catch (ArgumentOutOfRangeException)
				{
					// Couldn't find a frame while requesting index to build
					foundEnd = null;
				}

				// When the end frame is still missing and the indexing request returns false, no subclip is created.
				if (foundEnd is null && !await CurrentFileIndex.RequestIndexing(offsetFrame.Index)) return;
			} while (foundEnd is null || foundEnd is OffsetFrame);
		}

		// Compare the frame times to validate that the percents are in the correct order
		if (!CurrentFileIndex.AreFramesValid(foundStart, foundEnd ?? CurrentFile!.Index.LastFrame))
			throw new InvalidTimeSpanException(Strings.Main_OpenFile_FormatException5_Text);

		var searchNodes = ColorPickerBox.ColorPickerNodes
			.Where(input => input is not SubclipInputNode && input is not MarkerInputNode)
			.ToArray();

		CreateSubclipViewModel dialogVm;
		// With no nodes selected in the color picker, the defaults are the persisted non-subclip
		// inputs up to the end node, or all of them when there is no end node.
		if (!searchNodes.Any())
			// Select all of the nodes of the allowed types within the subclip range as a default
			dialogVm = await CreateInstanceAsync<CreateSubclipViewModel>(DialogService, CurrentFileNode!.OutputTypes,
				InputPoints
					.Where(x => x.ShouldPersist && x is not SubclipInputNode
					    && (end is null || x.Index <= end.Index)));
		else
			dialogVm = await CreateInstanceAsync<CreateSubclipViewModel>(DialogService, CurrentFileNode!.OutputTypes, searchNodes);

		dialogVm.CreateExportGroup = createExportGroup;

		// Allow the user to update data for the subclip
		if (_InterrogateSettings.CurrentValue.ShowSubclipDialog && !await DialogService.ShowDialog(dialogVm))
			return;

		_WorkflowOptions.Update(x =>
		{
			x.LastSubclipFolder  = dialogVm.Group;
		});

		// The subclip source is the start node's source, or the file node when there is no start
		// node.
		Messenger.Send(new CreateNarrativeSubclipMessage(CurrentFileNode!.OutputTypes,
			CurrentFile!.OriginalFilePath, start?.SourceId ?? CurrentFileNode.Id,
			foundStart, foundEnd, sourceType, dialogVm.Group));
	}
}
