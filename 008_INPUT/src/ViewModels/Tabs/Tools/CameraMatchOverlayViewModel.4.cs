using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using OpenCvSharp;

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
            case VideoInputNode videoInputNode:
                mat = await LoadMatFromVideoNode(videoInputNode);
                break;
            case ImageInputNode imageInputNode:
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
        OverlayImage = mat;

        AddProcessingStep(inputNode, "Camera Match Overlay");
    }

    #endregion
}
