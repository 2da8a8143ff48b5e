/*
 * Frees the native memory of a replaced overlay or base image, and asks the next-step command to
 * recheck whether it can run whenever either image changes.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Interfaces;
using INPUT.Views.Diagram;
using OpenCvSharp;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    partial void OnOverlayImageChanging(Mat? value)
    {
        // This runs before the new value is stored, so OverlayImage still refers to the outgoing
        // Mat being disposed.
        OverlayImage?.Dispose();
    }

    partial void OnOverlayImageChanged(Mat? value)
    {
        NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
    }

    partial void OnBaseImageChanging(Mat? value)
    {
        BaseImage?.Dispose();
    }

    partial void OnBaseImageChanged(Mat? value)
    {
        NextStepCommand.DispatchCanExecuteChanged(_Dispatcher);
    }
}
