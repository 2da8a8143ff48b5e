using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Models.Options;
using Norderio.Investigate.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.BinaryFile;
using INPUT.Lib.Controls;
using INPUT.Lib.Execution;
using INPUT.Lib.Messages.Rendering;
using INPUT.Lib.Mixins;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Camera;
using INPUT.Lib.Processors.CameraMatch.KnownPoints;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.Models.Camera;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Properties;
using INPUT.ViewModels.Tabs.Tools.StepOptions;
using Microsoft.Extensions.DependencyInjection;
using OpenCvSharp;
using System.Windows;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Exports.Ffmpeg;
using Microsoft.Extensions.Logging;
using INPUT.ViewModels.Nodes.Overrides;

namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// The steps of camera matching, in workflow order. Reordering them changes their numeric values.
/// </summary>
public enum CameraMatchStep
{
    LoadData,
    PickLines,
    PickPoints,
    Crop,
    Process,
    ScannerAccuracy,
    PickMeasuredPoints,
    PickKnownLines,
}
