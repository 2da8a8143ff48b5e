/*
 * The steps of the camera match tool, from loading data through picking lines and points,
 * cropping, processing and scanner accuracy, to picking measured points and known lines. None is
 * last, at 8, so the enum's default value is LoadData and not None.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.Execution;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Properties;
using Microsoft.Extensions.DependencyInjection;
using OpenCvSharp;
using System.Windows;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs.Tools;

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
    None,
}
