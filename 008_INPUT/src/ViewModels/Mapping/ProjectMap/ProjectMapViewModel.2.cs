using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{
	private void LoadCameraFromSaveData(CameraSaveData cameraSaveData)
	{
		List<StreamInputNode> inputNodes = cameraSaveData.InputNodes;
		// The first input node seeds the camera, so save data without one is skipped; the
		// remaining nodes are appended after creation.
		if (inputNodes == null || inputNodes.Count < 1 || inputNodes[0] == null)
		{
			Logger.LogInformation("Nothing to load from this camera save data");
			return;
		}

		var cameraViewModel = AddNewCamera(inputNodes[0], null);
		cameraViewModel.Name = cameraSaveData.Name;
		cameraViewModel.IsSelected = false;
		cameraViewModel.IsEditing = false;
		cameraViewModel.InputNodes.AddRange(inputNodes.Skip(1));
		cameraViewModel.DateRange = cameraSaveData.DateRange;
		cameraViewModel.Color = cameraSaveData.Color;
		cameraViewModel.Viewport = cameraSaveData.Viewport;
		cameraViewModel.Annotations.AddRange(cameraSaveData.Annotations.Select(x => x.Load()));
		// The overall range must be recomputed after each loaded camera because its DateRange is
		// assigned after AddNewCamera.
		UpdateDateRange();
	}

	private void ClearCameras()
	{
		// Removal is broadcast as not affecting the playing camera, and handlers are detached
		// before the list is cleared.
		foreach (var camera in Cameras)
		{
			Messenger.Send(new CameraRemovedMessage(camera, false));
			camera.PropertyChanged -= OnCameraPropertyChanged;
		}

		Cameras.Clear();
	}

	[RelayCommand]
	public void RemoveCamera(CameraViewModel? camera)
	{
		if (camera == null) return;
		// The handler is detached so a removed camera no longer triggers map updates.
		Cameras.Remove(camera);
		camera.PropertyChanged -= OnCameraPropertyChanged;

		var isPlayingCameraRemoved = false;
		if (PlayingCamera != null && PlayingCamera.Equals(camera))
		{
			PlayingCamera = null;
			isPlayingCameraRemoved = true;
		}

		Messenger.Send(new CameraRemovedMessage(camera, isPlayingCameraRemoved));
		Messenger.Send(new ProjectItemChangedMessage());
	}

	public async Task Seek(DateTime cameraTimestamp)
	{
		// The camera is the one owning the file currently open in the player, not the selected
		// camera; nothing happens if no camera owns it.
		var camera = Cameras.FirstOrDefault(c => c.InputNodes.Any(n => n.FilePath == MainViewModel.MediaPlayer.FilePath));

		if (camera == null) return;

		var fileMap = camera.GetFileInfo(cameraTimestamp);
		if (fileMap == null)
		{
			Logger.LogInformation("Can't seek - timestamp is outside of the camera date range");
			return;
		}

		// When the target file is already on disk, playback is only synchronised if its child file
		// also exists; a missing file is handled by the camera, which may fetch it.
		if (File.Exists(fileMap.Node.FilePath))
		{
			if (File.Exists(fileMap.Node.ChildNode?.FilePath))
			{
				CameraPlaybackCoordindator.Instance.SeekPlayAll(new SetCurrentMediaPosition(camera, cameraTimestamp));
			}

			return;
		}

		await camera.HandleNodeFileMapUpdate(fileMap.Node, fileMap.File, true);
	}

	public void RemoveSelectedCameras()
	{
		// A copy is taken because RemoveCamera modifies Cameras while iterating.
		Cameras
			.Where(c => c.IsSelected)
			.ToList()
			.ForEach(c => RemoveCamera(c));
	}

	private async Task Receive(CameraPlayMessage message)
	{
		// A null camera with nothing playing is only logged; execution still continues to node
		// selection, which decides whether there is anything to play.
		if (message.CameraViewModel == null)
		{
			if (PlayingCamera == null)
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					Logger.LogError($"{nameof(message.CameraViewModel.InputNodes)} is null {nameof(message.CameraViewModel)} tried playing!");
				});
			}
		}

		var selectedMediaResult = new MediaFilePlaybackHelper(
				settingsService,
				mediaAssetResolverService,
				PlayingCamera)
			.GetSelectedNodeToPlayForCamera(message.CameraViewModel, true);

		if (selectedMediaResult == null)
		{
			return;
		}

		// A different file is started and the method returns, so the alignment and seek below run
		// only when the requested file is already loaded.
		if (!MainViewModel.MediaPlayer.IsSamePlayerFile(selectedMediaResult.Node.FilePath))
		{
			message.CameraViewModel.IntialStartupFileName = Path.GetFileName(selectedMediaResult.Node.FilePath);
			await MainViewModel.MediaPlayer.PlayMediaFileForCameraAsync(
					selectedMediaResult.Node.FilePath,
					message.CameraViewModel.MetadataStreamName,
					selectedMediaResult.Node.InputId,
					message.CameraViewModel,
					selectedMediaResult.Node)
				.ConfigureAwait(false);
			return;
		}

		var activeTimestamp = null as DateTime?;
		try
		{
			var activeCamera = PlayingCamera;
			var activeMedia = MainViewModel.MediaPlayer.CurrentMedia;
			if ((activeCamera != null || activeMedia != null) && MainViewModel.MediaPlayer.MediaInfo != null)
			{
				var durationSeconds = MainViewModel.MediaPlayer.MediaInfo.Duration.TotalSeconds;
				var durationFrames = MainViewModel.MediaPlayer.MediaInfo.FrameCount;
				if (durationSeconds > 0 && durationFrames > 0 && !double.IsNaN(durationSeconds) && !double.IsInfinity(durationSeconds))
				{
					// Frame rate comes from total frames over total seconds, so 900 frames over 30
					// seconds gives 30 fps; the guards keep a zero, NaN or infinite duration from
					// reaching this division.
					var fps = durationFrames / durationSeconds;
					if (fps > 0 && !double.IsNaN(fps) && !double.IsInfinity(fps))
					{
						// CurrentFrame is treated as one-based, so frame 31 at 30 fps gives index
						// 30 and an offset of 1.0 second; values below 1 are clamped to index 0.
						var frameIndex = MainViewModel.MediaPlayer.CurrentFrame - 1;
						if (frameIndex < 0)
						{
							frameIndex = 0;
						}

						var offsetSeconds = frameIndex / fps;
						double medTimSeconds;
						var metSeconds = MainViewModel.MediaPlayer.MedTimTimestamp;
						if (metSeconds is > 0)
						{
							medTimSeconds = metSeconds.Value / 1000.0;
						}
						else
						{
							// MedTimTimestamp is in milliseconds and only used when positive;
							// otherwise the player's private offset field is read by name through
							// reflection, and if it is absent or not a double the absolute value
							// of a fresh sync is used instead.
							var medTimOffsetField = MainViewModel.MediaPlayer.GetType().GetField(
								"_medTimOffsetSeconds",
								System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
							var medTimValue = medTimOffsetField?.GetValue(MainViewModel.MediaPlayer);
							medTimSeconds = medTimValue is double value ? value : Math.Abs(MainViewModel.MediaPlayer.SyncMedTimTimestamp(fileChanged: false));
						}

						var alignedTimestampMs = StreamMediaPlayerElement.ComputeCurrentVideoTimestampMs(
							activeCamera,
							activeMedia,
							medTimSeconds,
							offsetSeconds);
						if (alignedTimestampMs is > 0)
						{
							activeTimestamp = DateTimeOffset.FromUnixTimeMilliseconds(alignedTimestampMs.Value).UtcDateTime;
						}
					}
				}
			}
		}
		catch
		{
			activeTimestamp = null;
		}

		var activeCameraName = (CameraPlaybackCoordindator.ActiveCamera?.Name ?? PlayingCamera?.Name ?? "<none>");
		var activeMediaTimestamp = MainViewModel.MediaPlayer.MediaTimestamp;
		Logger.LogInformation(
			"[CameraPlay] message camera={MessageCamera}, activeCamera={ActiveCamera}, activeDreliver={ActiveMediaTimestamp:O}, alignTimestamp={ActiveTimestamp:O}, selectedNode={SelectedNodePath}",
			message.CameraViewModel?.Name ?? "<null>",
			activeCameraName,
			activeMediaTimestamp,
			activeTimestamp,
			selectedMediaResult.Node.Node.FilePath);

		if (activeTimestamp == null)
		{
			// Alignment on ready is requested only when the message names the camera that is
			// already playing; otherwise all cameras are seeked to the raw media timestamp.
			var alignOnReady = message.CameraViewModel != null
				&& PlayingCamera != null
				&& ReferenceEquals(PlayingCamera, message.CameraViewModel);
			CameraPlaybackCoordindator.Instance.SeekPlayAll(
				new SetCurrentMediaPosition(
					message.CameraViewModel,
					MainViewModel.MediaPlayer.MediaTimestamp,
					AlignOnReady: alignOnReady));
			return;
		}

		CameraPlaybackCoordindator.Instance.SeekPlayAll(
			new SetCurrentMediaPosition(
				message.CameraViewModel,
				activeTimestamp.Value));
	}

	private void UpdateDateRange()
	{
		// Cameras without a date range are ignored; the overall range is null when no camera has
		// one, and otherwise spans the earliest start to the latest end.
		DateRange? totalRange = null;
		foreach (var date in Cameras.Select(c => c.DateRange))
		{
			if (date != null)
			{
				if (totalRange == null)
				{
					totalRange = date;
				}
				else
				{
					totalRange = new DateRange(
						date.Value.Start < totalRange.Value.Start ? date.Value.Start : totalRange.Value.Start,
						date.Value.End > totalRange.Value.End ? date.Value.End : totalRange.Value.End);
				}
			}
		}

		DateRange = totalRange;
	}

	public ProjectMapSaveData GetProjectMapSaveData()
	{
		// The live map viewport is stored on the playing camera before saving so its last view is
		// kept; an empty viewport would overwrite a valid saved one.
		if (PlayingCamera != null && !MapCanvasViewModel.Viewport.IsEmpty)
		{
			PlayingCamera.Viewport = MapCanvasViewModel.Viewport;
		}

		var camerasSaveData = new List<CameraSaveData>();
		camerasSaveData.AddRange(Cameras.Select(x => x.GetCameraSaveData()));
		return new ProjectMapSaveData(camerasSaveData, MapScale);
	}

	public CameraViewModel AddOrUpdateCamera(StreamInputNode nodeToUpdate, GpsLocation gpsLocation, double mapViewMapScale)
	{
		// An existing camera owning the node only gets its GPS placement replaced; otherwise a new
		// camera is created from the node.
		var updatedCamera = Cameras.FirstOrDefault(c => c.InputNodes.Contains(nodeToUpdate));
		if (updatedCamera != null)
		{
			updatedCamera.GpsData = new MapGps(gpsLocation, mapViewMapScale);
			Messenger.Send(new ProjectItemChangedMessage());
			UpdateDateRange();
			return updatedCamera;
		}

		updatedCamera = AddNewCamera(nodeToUpdate, null);
		UpdateDateRange();

		return updatedCamera;
	}

	[RelayCommand]
	private Task ClearClipMarks()
	{
		var camera = SelectedCamera;
		if (camera != null)
		{
			camera.ClipStartFrame = null;
			camera.ClipEndFrame = null;
			UpdateMarksOnTimeLine();
		}

		return Task.CompletedTask;
	}

	[RelayCommand]
	private async Task HandleMarkOut()
	{
		var camera = SelectedCamera;
		if (camera == null) return;

		camera.ClipEndFrame = MainViewModel.MediaPlayer.CurrentFrameQueued;
		// The start frame is captured before the background work, so a missing mark-in rewinds to
		// frame 0.
		var clipStartFrame = camera.ClipStartFrame ?? 0;
		await Task.Run(() =>
		{
			// The timeline is refreshed here only when the opposite mark is unset.
			if (camera.ClipStartFrame == null)
			{
				UpdateMarksOnTimeLine();
			}

			// Frames become whole seconds: with a multiplier of 30, frame 95 gives 95 * (1000 /
			// 30) / 1000, truncated to 3 seconds; the truncation can land before the marked frame.
			var startSeconds = (int)(clipStartFrame * (1000 / settingsService.FrameRateMultiplier) / 1000);
			MainViewModel.MediaPlayer.Stop();
			MainViewModel.MediaPlayer.Position = TimeSpan.FromSeconds(startSeconds);
		});
	}

	[RelayCommand]
	private async Task HandleMarkIn()
	{
		var camera = SelectedCamera;
		if (camera == null) return;

		camera.ClipStartFrame = MainViewModel.MediaPlayer.CurrentFrameQueued;
		// Without a mark-out, the end of the queued media is used as the position to jump to.
		var clipEndFrame = camera.ClipEndFrame ?? MainViewModel.MediaPlayer.FrameCountQueued;
		await Task.Run(() =>
		{
			if (camera.ClipEndFrame == null)
			{
				UpdateMarksOnTimeLine();
			}

			var endSeconds = (int)(clipEndFrame * (1000 / settingsService.FrameRateMultiplier) / 1000);
			MainViewModel.MediaPlayer.Position = TimeSpan.FromSeconds(endSeconds);
		});
	}

	[RelayCommand(CanExecute = "CanCreateNewClip")]
	private async Task HandleNewClip(WpfSizeAndViewport sizeAndViewport)
	{
		// Creation requires a playing camera; the player's media info and file path are assumed
		// non-null at this point.
		if (PlayingCamera is null) return;

		var newTempClipViewModel = NewTempClipViewModel.Create(
			MainViewModel.MediaPlayer.MediaInfo!,
			PlayingCamera,
			MainViewModel.MediaPlayer.FilePath!,
			MainViewModel.MediaPlayer.MedTimTimestamp,
			GetMapScreenshot(sizeAndViewport));

		var newClipViewModel = new NewClipViewModel(MainViewModel.NewVideoClipWindow, settingsService, newTempClipViewModel);

		MainViewModel.NewVideoClipWindow.DataContext = newClipViewModel;
		MainViewModel.NewVideoClipWindow.ShowInTaskbar = true;
		MainViewModel.NewVideoClipWindow.Show();
	}
}
