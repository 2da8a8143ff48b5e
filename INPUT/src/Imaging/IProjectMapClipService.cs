/*
 * Contract for making project map videos. It renders a stream clip sized from the player size,
 * toolbar height and zoom viewport, and combines a subclip with map video frames, an optional
 * static overlay and annotations. It also renders the map view together with a camera graphic and
 * muxes audio from another file at a start offset. Through the using aliases, Size and Rect here
 * are the Windows.Foundation types, not the WPF ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Location;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using OpenCvSharp;
using Windows.Foundation;
using Size = Windows.Foundation.Size;
using Rect = Windows.Foundation.Rect;

namespace INPUT.Imaging;

public interface IProjectMapClipService
{
    Task<FileInfo> RenderOutStreamClipAsync(
        Size playerSize,
        double toolbarHeight,
        Rect zoomViewport,
        VideoFileInfo videoFile,
        CameraViewModel camera,
        CancellationToken token);

    void CombineSubclipAndMapVideo(
        CaptureMapVideoMessage message,
        Mat? staticAnnotationOverlay,
        IEnumerator<Frame> index,
        IList<MapAnnotationViewModel> annotations);

    Task RenderProjectMapVideoAsync(CaptureMapVideoMessage message, MapView mapView, Graphic cameraOnMap);

    Task MuxAudioAsync(
        FileInfo videoFile,
        FileInfo outputFile,
        string audioSourceFilePath,
        TimeSpan audioStartOffset,
        CancellationToken token);
}
