using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace INPUT.Models;

/// <summary>
/// The first frame is serialised, while the image list is runtime-only and starts empty rather than
/// null.
/// </summary>
public record ProcessedCameraOverlayData
{
    private readonly int? _FirstFrame;
    private readonly IReadOnlyList<FileInfo> _ProcessedImages = Array.Empty<FileInfo>();

    [JsonProperty(PropertyName = "FirstFrame")]
    public int? FirstFrame
    {
        get => _FirstFrame;
        init => _FirstFrame = value;
    }

    /// <summary>
    /// FileInfo entries are skipped in JSON, so a deserialised instance always has an empty image
    /// list.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<FileInfo> ProcessedImages
    {
        get => _ProcessedImages;
        init => _ProcessedImages = value;
    }

    /// <summary>
    /// The overlay image a margin of error report is drawn on.
    /// </summary>
    [JsonIgnore]
    public OpenCvSharp.Mat? TempImage { get; init; }

    /// <summary>
    /// The measured lines of the report: end points, length in meters, text and line colours.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<(System.Windows.Point Start, System.Windows.Point End, double Meters, OpenCvSharp.Scalar TextColor, OpenCvSharp.Scalar LineColor)> OverlayLines { get; init; } = [];

    [JsonIgnore]
    public PhysicalSize? ScannerAccuracy { get; init; }
}
