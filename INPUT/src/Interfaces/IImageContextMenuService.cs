/*
 * Exposes an image context menu and attaches it to the images in a shape collection.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Interfaces;

public interface IImageContextMenuService
{
    RadContextMenu ImageContextMenu { get; }

    void AttachContextMenuToImages(ShapeCollection shapes);
}
