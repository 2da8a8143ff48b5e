/*
 * Records wrap a CameraViewModel for each action so a camera pin's context menu can hold play,
 * edit and delete entries, each given its container template by record type.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Mapping.ProjectMap;

namespace INPUT.Views.Mapping.ProjectMap;

public record PlayCameraMenuItem(CameraViewModel Camera);

public record EditCameraMenuItem(CameraViewModel Camera);

public record DeleteCameraMenuItem(CameraViewModel Camera);

public class CameraPinContextMenuItemContainerTemplateSelector : ItemContainerTemplateSelector
{
    public DataTemplate PlayTemplate { get; set; }
    public DataTemplate EditTemplate { get; set; }
    public DataTemplate DeleteTemplate { get; set; }
    public DataTemplate MultipleTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, ItemsControl parentItemsControl)
    {
        // A bare CameraViewModel gets MultipleTemplate; any other item, null included, falls to
        // the base selector.
        return item switch
        {
            PlayCameraMenuItem => PlayTemplate,
            EditCameraMenuItem => EditTemplate,
            DeleteCameraMenuItem => DeleteTemplate,
            CameraViewModel => MultipleTemplate,
            _ => base.SelectTemplate(item, parentItemsControl)
        };
    }
}
