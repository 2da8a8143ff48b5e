/*
 * Keeps the map's cameras in step with saved data and with stream nodes. It rebuilds cameras from
 * save data, adds or updates a camera when a node gets a GPS fix, removes cameras, and writes them
 * back out for saving. Removals and clears unsubscribe OnCameraPropertyChanged and send
 * CameraRemovedMessage. After a load, add or update, the project-wide DateRange is recomputed
 * across all cameras.
 */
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
		// Runs after the camera's DateRange is set, so the loaded camera counts toward the
		// combined range.
		UpdateDateRange();
	}

	private void ClearCameras()
	{
		foreach (var camera in Cameras)
		{
			// Passes false for the playing flag, and PlayingCamera is not reset here.
			Messenger.Send(new CameraRemovedMessage(camera, false));
			camera.PropertyChanged -= OnCameraPropertyChanged;
		}

		Cameras.Clear();
	}

	[RelayCommand]
	public void RemoveCamera(CameraViewModel? camera)
	{
		if (camera == null) return;
		Cameras.Remove(camera);
		camera.PropertyChanged -= OnCameraPropertyChanged;

		// Tells message receivers whether the removed camera was the one playing.
		var isPlayingCameraRemoved = false;
		if (PlayingCamera != null && PlayingCamera.Equals(camera))
		{
			PlayingCamera = null;
			isPlayingCameraRemoved = true;
		}

		Messenger.Send(new CameraRemovedMessage(camera, isPlayingCameraRemoved));
		Messenger.Send(new ProjectItemChangedMessage());
	}

	public void RemoveSelectedCameras()
	{
		// ToList takes a snapshot first, because RemoveCamera changes Cameras while it would still
		// be enumerated.
		Cameras
			.Where(c => c.IsSelected)
			.ToList()
			.ForEach(c => RemoveCamera(c));
	}

	private void UpdateDateRange()
	{
		// Ranges combine to the earliest start and the latest end; for example, 3–5 and 1–4 give
		// 1–5. Null ranges are ignored, and if every range is null the result is null.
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
		// Copies the on-screen viewport into the playing camera before saving, unless the viewport
		// is empty.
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
		// Matches any camera holding the node anywhere in its InputNodes, not only as its first
		// node.
		var updatedCamera = Cameras.FirstOrDefault(c => c.InputNodes.Contains(nodeToUpdate));
		if (updatedCamera != null)
		{
			updatedCamera.GpsData = new MapGps(gpsLocation, mapViewMapScale);
			Messenger.Send(new ProjectItemChangedMessage());
			UpdateDateRange();
			return updatedCamera;
		}

		// A new camera is built from the node alone; gpsLocation and the scale are not applied on
		// this path.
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
	private Task HandleMarkOut() => SetMarkOut();

	[RelayCommand]
	private Task HandleMarkIn() => SetMarkIn();

	[RelayCommand(CanExecute = "CanCreateNewClip")]
	private Task HandleNewClip(WpfSizeAndViewport sizeAndViewport) => HandlePositionCopy(sizeAndViewport);
}
