/*
 * Holds the data for matching a base image to an overlay image: paired point lists, user-entered
 * and measured distortion coefficients, crop region, distortion lines, scanner accuracy and
 * measured lines. Every JSON property has an explicit name. The two OpenCV images are excluded
 * from JSON and are released on disposal.
 */
using System.Windows;
using INPUT.Lib.Utilities;
using Newtonsoft.Json;
using OpenCvSharp;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
namespace INPUT.Models;

public class CameraMatchData : Disposable
{
    [JsonProperty("BaseImagePoints")]
    public Point[] BaseImagePoints { get; set; }

    [JsonProperty("OverlayImagePoints")]
    public Point[] OverlayImagePoints { get; set; }

    [JsonProperty("UserK1")]
    public double? UserK1 { get; set; }

    [JsonProperty("UserK2")]
    public double? UserK2 { get; set; }

    [JsonProperty("UserCenterX")]
    public double? UserCenterX { get; set; }

    [JsonProperty("UserCenterY")]
    public double? UserCenterY { get; set; }

    [JsonProperty("MeasuredK1")]
    public double? MeasuredK1 { get; set; }

    [JsonProperty("MeasuredK2")]
    public double? MeasuredK2 { get; set; }

    [JsonProperty("CropRegion")]
    public Rect? CropRegion { get; set; }

    [JsonProperty("DistortionLines")]
    public Point[][] DistortionLines { get; set; }

    [JsonProperty("ScannerAccuracy")]
    public PhysicalSize ScannerAccuracy { get; set; }

    [JsonProperty("GlobalPixelsMaxError")]
    public double? GlobalPixelsMaxError { get; set; }

    [JsonProperty("BaseImageMeasuredPoints")]
    public Point[] BaseImageMeasuredPoints { get; set; }

    [JsonProperty("OverlayImageMeasuredPoints")]
    public Point[] OverlayImageMeasuredPoints { get; set; }

    [JsonProperty("MeasuredLines")]
    public MeasuredLine[] MeasuredLines { get; set; }

    /// <summary>
    /// Not serialized, so after deserialization this stays null until assigned.
    /// </summary>
    [JsonIgnore]
    public Mat BaseImage { get; set; }

    [JsonIgnore]
    public Mat OverlayImage { get; set; }

    /// <summary>
    /// The images are released only when disposing is true. Either image may never have been
    /// assigned, which is why both calls use the null-conditional operator.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            BaseImage?.Dispose();
            OverlayImage?.Dispose();
        }
    }
}
