/*
 * Part of the project map view model that publishes clip start and end marks for the timeline,
 * places the selected camera when the map is double-tapped, and jumps to the start frame of an
 * annotation. Each part reads SelectedCamera or the annotation it is given and reports changes
 * through Messenger messages rather than by returning values.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Services;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.Views.Mapping.ProjectMap;
using System.Linq;
using System.Windows;
using INPUT.Models;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public partial class ProjectMapViewModel : ObservableObject, IProjectMapSaveData, IHandleKeyPress
{

    /// <summary>
    /// Determine if a new Clip can be created based on the currently
    /// selected camera.
    /// </summary>
    private bool CanCreateNewClip()
    {
        if (SelectedCamera is null)
        {
            return false;
        }

        return SelectedCamera.ClipIsSet;
    }

    /// <summary>
    /// Publishes the selected camera's clip marks as seconds from the project timeline start; a
    /// message with two nulls clears the marks.
    /// </summary>
    private void UpdateMarksOnTimeLine()
    {
        CameraViewModel? cam = SelectedCamera;
        if (cam is null)
        {
            Messenger.Send(new ClipPositionsSetMessage(null, null));
            return;
        }

        DateRange? range = cam.DateRange;
        // Both the camera's range and the project's DateRange are needed, because each mark is
        // offset from the project start.
        if (!range.HasValue || !DateRange.HasValue)
        {
            Messenger.Send(new ClipPositionsSetMessage(null, null));
            return;
        }

        DateTime start = range.Value.Start;
        DateTime timelineStart = DateRange.Value.Start;

        static double? GetRelativePos(Frame frame, DateTime cameraStart, DateTime timelineStart)
        {
            if (frame.AdjustedTimePosition is not { } fpos)
            {
                return null;
            }

            // Example: a camera starting 30 s after the timeline start, with a frame at 5 s, gives
            // 35.
            return ((cameraStart - timelineStart) + TimeSpan.FromSeconds(fpos)).TotalSeconds;
        }

        // Each mark is computed on its own, so one end can be null while the other is set.
        double? startPos = cam.ClipStartFrame is { } s
            ? GetRelativePos(s, start, timelineStart)
            : null;

        double? endPos = cam.ClipEndFrame is { } e
            ? GetRelativePos(e, start, timelineStart)
            : null;

        Messenger.Send(new ClipPositionsSetMessage(startPos, endPos));
    }

    public void OnMapDoubleTapped(GpsLocation location)
    {
        if (SelectedCamera is not { InputNodes: { } nodes })
        {
            return;
        }

        if (nodes.Count < 1)
        {
            return;
        }

        if (nodes[0] is not { } node)
        {
            return;
        }

        // The camera is only placed from the map when its first input node has no GPS start
        // location from the file.
        if (new LocationSettingsProvider(node, TimeZoneProvider.Current) is not
            {
                FileGpsStartLocation: null
            })
        {
            return;
        }

        // The location is written to the node metadata, then to the camera's map GPS at the
        // current MapScale.
        node.NodeMetadata.SetLocationLatLong(location);
        SelectedCamera.GpsData = new MapGps(location, MapScale);
        Messenger.Send(new ProjectItemChangedMessage());
    }

    /// <summary>
    /// Navigates to the start of an annotation.
    /// </summary>
    [RelayCommand]
    private void GoToStartOfAnnotation(MapAnnotationViewModel annotation)
    {
        if (annotation is not DynamicAnnotation { StartFrame: not null } dynAnnotation)
        {
            return;
        }

        // The annotation is selected before the message moves the map to its start frame.
        MapCanvasViewModel.SelectedAnnotation = annotation;
        Messenger.Send(new SelectProjectMapFrameMessage(dynAnnotation.StartFrame));
    }
}
