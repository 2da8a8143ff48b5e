using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;
using INPUT.Lib.Graphs;

namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// View model for the Camera Match Overlay tool: align an overlay photo onto a base photo, undistort it, and save processing steps.
/// </summary>
public partial class CameraMatchOverlayViewModel : ObservableRecipient, IDiagramDataSource, IHandleKeyPress
{
    #region ImageFromFile

    /// <summary>
    /// Extracts a frame from the provided input node and places it into the <see cref="OverlayImage"/> Mat.
    /// Supports both video and image input nodes.
    /// </summary>
    /// <param name="inputNode">The node whose output should be loaded as the overlay image.</param>
    public async Task LoadOverlayImageFromNode(BaseFileInputNode inputNode)
    {
        Mat? mat;

        switch (inputNode)
        {
            case FileInputNode videoInputNode:
                mat = await LoadMatFromVideoNode(videoInputNode);
                break;
            case ImageSequenceInputNode imageInputNode:
                mat = await LoadMatFromImageNode(imageInputNode);
                break;
            // Any other input node type is ignored without changing the overlay or the step list.
            default:
                return;
        }

        // A null frame from either loader leaves the current overlay untouched and records no
        // processing step, so a failed load never replaces a good image.
        if (mat is null)
        {
            return;
        }

        // The overlay is assigned before the step is recorded, so the step only ever follows a
        // successfully loaded frame.
        SetOverlayImage(mat);

        AddProcessingStep(inputNode, "Camera Match Overlay");
    }

    private async Task<Mat?> LoadMatFromVideoNode(FileInputNode node) =>
        (await _BitmapService.GetPreviewForNode(node))?.ToMat();

    private async Task<Mat?> LoadMatFromImageNode(ImageSequenceInputNode node) =>
        (await _BitmapService.GetPreviewForNode(node))?.ToMat();

    /// <summary>
    /// Connects the loaded node to the camera match output node, so processing has an input.
    /// </summary>
    private void AddProcessingStep(INode node, string stepName)
    {
        if (!_OutputNode.Inputs.Contains(node))
        {
            _OutputNode.Inputs.Add(node);
            _Logger.LogDebug("{Step}: {Node}", stepName, node);
        }

        if (!_Nodes.Contains(_OutputNode))
        {
            _Nodes.Add(_OutputNode);
        }
    }

    #endregion
}
