/*
 * Kinds of undoable change: document, diagram, image edit and image add, numbered 0 to 3, with
 * Document as the default value.
 */
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib;
using INPUT.Lib.Execution;
using INPUT.Lib.Models;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Extensions.DependencyInjection;
using OpenCvSharp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using Vector = System.Windows.Vector;

namespace INPUT.Views.Tabs.Tools;

public enum UndoItemType
{
    Document,
    Diagram,
    ImageEdit,
    ImageAdd,
}
