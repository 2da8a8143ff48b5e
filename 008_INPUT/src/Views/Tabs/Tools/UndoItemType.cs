using Norderio.Ffmpeg.Models.Options;
using Norderio.Ffmpeg.Models;
using Norderio.Investigate.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib;
using INPUT.Lib.Controls;
using INPUT.Lib.Controls.Interactors;
using INPUT.Lib.Execution;
using INPUT.Lib.Helpers.WpfHelpers;
using INPUT.Lib.Messages.Rendering;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Camera;
using INPUT.Lib.Mixins;
using INPUT.Lib.Processors.CameraMatch.KnownPoints;
using INPUT.Models.Camera;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Views.Models;
using Microsoft.Extensions.DependencyInjection;
using OpenCvSharp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using Vector = System.Windows.Vector;
using INPUT.Exports.Ffmpeg;
using INPUT.Graphs;
using INPUT.Lib.Execution.Interrogate;

namespace INPUT.Views.Tabs.Tools;

/// <summary>
/// Types of undo entries; each kind is handled on its own.
/// </summary>
public enum UndoItemType
{
    Document,
    Diagram,
    ImageEdit,
    ImageAdd,
}
