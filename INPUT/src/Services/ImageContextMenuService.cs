using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.Views.Tabs.Tools;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Services;

public partial class ImageContextMenuService : IImageContextMenuService
{
    private readonly IDialogService _DialogService;
    private readonly Func<Image, EditImageViewModel> _EditImageViewModelFactory;
    private readonly IMessenger _Messenger;
    private readonly ILocalizer _StringLocalizer;

    public ImageContextMenuService(IMessenger messenger, IDialogService dialogService, ILocalizer stringLocalizer
        , Func<Image, EditImageViewModel> editImageViewModelFactory)
    {
        ArgumentNullException.ThrowIfNull(messenger);
        _Messenger = messenger;

        ArgumentNullException.ThrowIfNull(dialogService);
        _DialogService = dialogService;
        _StringLocalizer = stringLocalizer;
        _EditImageViewModelFactory = editImageViewModelFactory;
    }

    /// <summary>
    /// Built once on first use and shared by every image shape.
    /// </summary>
    public RadContextMenu ImageContextMenu => _ImageContextMenu ??= CreateImageContextMenu();
    private RadContextMenu? _ImageContextMenu;

    public void AttachContextMenuToImages(ShapeCollection shapes)
    {
        // A null collection is treated as empty.
        var enumerable = shapes ?? Enumerable.Empty<IShape>();

        foreach (var shape in enumerable)
        {
            // Only diagram shapes whose content is an Image get the menu; all others are skipped.
            if (shape is not RadDiagramShape rad)
                continue;

            // test to see if we have an image.
            if (rad.Content is not Image)
                continue;

            // OK - our shape has an image as it's content.
            // Add the context menu to it.
            RadContextMenu.SetContextMenu(rad, ImageContextMenu);
        }
    }

    /// <summary>
    /// One entry, which opens the image editor on the clicked image.
    /// </summary>
    private RadContextMenu CreateImageContextMenu()
    {
        var menu = new RadContextMenu();
        var imagePropertiesMenuItem = new RadMenuItem { Header = _StringLocalizer.GetString(LocalizationKey.NarrativeReport_EditImage_Text) };
        imagePropertiesMenuItem.Click += ImagePropertiesMenuItem_OnClick;
        menu.Items.Add(imagePropertiesMenuItem);
        return menu;
    }

    private async void ImagePropertiesMenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        var rdShape = ImageContextMenu.GetClickedElement<RadDiagramShape>();

        // The shape is used without a null check, so a click outside a diagram shape throws here.
        var image = rdShape!.Content as Image;
        if (image == null) return;

        // store current Size.
        var currentSize = image.RenderSize;

        // Setup to 100%; this will give true native image dimensions.
        // All the calculations below rely on knowing the true image dimensions.
        image.RenderSize = new Size(image.Source.Width, image.Source.Height);

        // get current view for Image.
        var evm = _EditImageViewModelFactory(image);

        // RenderSize stays at native size while the dialog is open, so the editor works in true
        // pixels.
        var result = await _DialogService.ShowDialog(evm);

        // Now that we know the real size; reset image size.
        image.RenderSize = currentSize;

        // only need to do these steps if the user has changed the image.
        if (result == true)
        {
            // Snapshot of the shape's geometry and id before its content changes, pushed as an
            // undo point.
            var neoRad = new RadDiagramShape
            {
                Content = image,
                Position = rdShape.Position,
                Width = rdShape.Width,
                Height = rdShape.Height,
                Tag = rdShape.Id
            };

            _Messenger.Send(new NarrativeReportPushUndoMessage(new MultipleUndoPointEx(neoRad, UndoItemType.ImageEdit)));

            // Now adjust size of image.
            Image? imageCopy;
            // Source sizes are rounded to ints to compare with the editor's pixel size; if they
            // match, the displayed size is kept.
            if (evm.ImageEditorUI.ImageEditor.Image.Width == (int)Math.Round(image.Source.Width)
                && evm.ImageEditorUI.ImageEditor.Image.Height == (int)Math.Round(image.Source.Height))
            {
                // copy as is.
                imageCopy = new Image
                {
                    Source = evm.ImageEditorUI.ImageEditor.Image.Bitmap
                };
                // Keep the original image at original size
                imageCopy.RenderSize = currentSize;
            }
            else
            {
                // If the edit changed the pixel size, the shape is resized to the new native
                // dimensions.
                imageCopy = new Image
                {
                    Source = evm.ImageEditorUI.ImageEditor.Image.Bitmap,
                    // adjust the image size to real size.
                    RenderSize = new Size(evm.ImageEditorUI.ImageEditor.Image.Width, evm.ImageEditorUI.ImageEditor.Image.Height),
                };
            }

          // Set the image on the rad shape.
          rdShape.Content = imageCopy;

            rdShape.Width = imageCopy.RenderSize.Width;
            rdShape.Height = imageCopy.RenderSize.Height;
        }
    }
}
