/*
 * Wraps an image in a RadBitmap for a Telerik image editor dialog, and commits the editor's active
 * tool on confirmation before the dialog closes.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;

using System.Windows;
using System.Windows.Controls;

using Telerik.Windows.Controls;
using Telerik.Windows.Media.Imaging;

namespace INPUT.ViewModels.Dialogs;

public class EditImageViewModel : DialogViewModel
{
    public Image? Image { get; set; }

    public EditImageViewModel(Image image, IMessenger messenger,IDispatcher dispatcher):base(messenger,dispatcher)
    {
        ImageToEdit = new(image);
        Image = image;
    }

    public RadImageEditorUI? ImageEditorUI { get; set; }
    public RadBitmap? ImageToEdit { get; set; }

    protected override void OnNegative()
    {
        base.OnNegative();
    }

    protected override void OnAffirmative()
    {
        // ImageEditorUI must be assigned before confirmation, since it is dereferenced without a
        // null check.
        ImageEditorUI!.ImageEditor.CommitTool();
        base.OnAffirmative();
    }
}
