/*
 * Code-behind that passes files dropped onto the base and overlay image targets to the view model,
 * and turns Ctrl+double-click into the view model's line-completion command. Both drop handlers
 * use only the first dropped node. They need the DataContext to be the camera match view model and
 * load only while its current step is LoadData. Only the base image drop also checks the file
 * extension and shows an error dialog for non-images.
 */
using System.IO;
using System.Windows;
using System.Windows.Input;
using INPUT.Lib.Extensions;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;

namespace INPUT.Views.Tabs.Tools;

public partial class CameraMatchOverlayView
{
    public CameraMatchOverlayView()
    {
        InitializeComponent();
    }

    private async void BaseImage_OnDrop(object sender, DragEventArgs e)
    {
        var fileNodes = e.Data.GetFileNodes();
        if (fileNodes is null || fileNodes.Count < 1)
            return;

        // The base image needs a file path because its extension is checked below; the overlay
        // handler does not require one.
        if (fileNodes[0] is not BaseFileInputNode node || node.FilePath is not { } path)
            return;

        if (DataContext is not CameraMatchOverlayViewModel vm)
            return;

        var file = new FileInfo(path);
        if (file is { Extension: { } ext})
        {
            if (!ext.IsImageExtension())
            {
                vm.ShowMessageImageOnlyDialogError();
                return;
            }
        }

        // The extension check runs before this step check, so a non-image drop shows the error
        // even when the step is not LoadData.
        if (vm.CurrentStepIndex != CameraMatchStep.LoadData)
            return;

        await vm.LoadBaseImageFromNode(node)
            .ConfigureAwait(false);
    }

    private async void OverlayImage_OnDrop(object sender, DragEventArgs e)
    {
        var fileNodes = e.Data.GetFileNodes();
        if (fileNodes is null || fileNodes.Count < 1)
            return;

        if (fileNodes[0] is not BaseFileInputNode node)
            return;

        if (DataContext is not CameraMatchOverlayViewModel vm)
            return;

        if (vm.CurrentStepIndex != CameraMatchStep.LoadData)
            return;

        await vm.LoadOverlayImageFromNode(node);
    }

    private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            // CanExecute is checked first, so the command runs only when the view model allows
            // completing the line.
            if (((CameraMatchOverlayViewModel)DataContext).CompleteLineCommand.CanExecute(null))
            {
                ((CameraMatchOverlayViewModel)DataContext).CompleteLineCommand.Execute(null);
            }
        }
    }
}
