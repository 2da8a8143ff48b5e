using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using INPUT.Lib.Models;
using INPUT.Messages;
using OpenCvSharp;

namespace INPUT.Imaging;

/// <summary>
/// Renders the map as a video clip by capturing MapView screenshots across a time range,
/// with the camera's GPS position animated along the track.
/// </summary>
public partial class ProjectMapClipService
{
    /// <summary>
    /// Captures screenshots of the map view across a time range and stitches them into a video.
    /// Uses the existing MapView and GPS points so view state is preserved.
    /// The camera graphic's position follows the GPS location at each frame's timestamp.
    /// </summary>
    /// <param name="mapView">The map view to capture (must be on UI thread).</param>
    /// <param name="message">Project map video message containing the time range and output settings.</param>
    /// <param name="cameraOnMap">The camera graphic to animate with GPS position.</param>
    public async Task RenderProjectMapVideoAsync(
        CaptureMapVideoMessage message,
        MapView mapView,
        Graphic cameraOnMap)
    {
        // The output frame size follows the map view's current size, and every screenshot is
        // scaled to it.
        var frameSize = new OpenCvSharp.Size(mapView.ActualWidth, mapView.ActualHeight);
        using VideoWriter writer = new(message.MapRenderVideoFile.FullName, FourCC.MP4V, message.SourceFps, frameSize, isColor: true);
        var duration = message.EndTime - message.StartTime;
        // The frame count is truncated, so a 2.5 second range at 30 fps gives 75 frames.
        var totalFrames = (int)(duration.TotalSeconds * message.SourceFps);

        // If the track has no fix at the start time, or there are no GPS points, the message's
        // start location is used. When both are missing, the marker stays where it was.
        GpsLocation? prevLoc = message.GpsPoints?.GetGpsLocationByTimestamp(
            message.StartTime, message.CameraStreamIndex, _timeZoneProvider.Current)
            ?? message.StartLocation;

        if (prevLoc != null)
        {
            cameraOnMap.Geometry = new MapPoint(prevLoc.Longitude, prevLoc.Latitude, SpatialReferences.Wgs84);
        }

        RuntimeImage screenshot = await mapView.ExportImageAsync().ConfigureAwait(true);
        await using var imageStream = await screenshot.GetEncodedBufferAsync(message.Token).ConfigureAwait(true);

        // Frame 0 is always a fresh capture, and the loop below starts at 1.
        Mat frame = ResizeToMatch(Mat.FromStream(imageStream, ImreadModes.Color), frameSize);
        writer.Write(frame);

        for (var i = 1; i < totalFrames; i++)
        {
            var gpsPoints = message.GpsPoints;
            if (gpsPoints != null)
            {
                // The time for frame i is its share of the range. For example, i = 15 of 30 over
                // 10 seconds gives start plus 5 seconds.
                var timestamp = message.StartTime + TimeSpan.FromSeconds(i / (double)totalFrames * duration.TotalSeconds);

                // Update camera position to GPS at this timestamp and refresh screenshot
                GpsLocation? loc = gpsPoints.GetGpsLocationByTimestamp(
                    timestamp, message.CameraStreamIndex, _timeZoneProvider.Current);
                // A new screenshot is taken only when the location changes. Otherwise the last
                // frame is written again, which saves an export per frame.
                if (loc != null && loc != prevLoc)
                {
                    cameraOnMap.Geometry = new MapPoint(loc.Longitude, loc.Latitude, SpatialReferences.Wgs84);

                    // Stays on the UI thread (ConfigureAwait true), because the map view and
                    // graphic must be touched there.
                    screenshot = await mapView.ExportImageAsync().ConfigureAwait(true);
                    await using (var nextStream = await screenshot.GetEncodedBufferAsync(message.Token).ConfigureAwait(true))
                    {
                        // The old frame is disposed only after the new buffer is ready. The
                        // replacement is read from that buffer.
                        frame.Dispose();
                        frame = ResizeToMatch(Mat.FromStream(nextStream, ImreadModes.Color), frameSize);
                        prevLoc = loc;
                    }
                }
            }

            writer.Write(frame);
        }

        frame.Dispose();
        writer.Release();
    }
}
