/*
 * Binds the toggle to the dialog's own IncludeThisNodeInPreview property and points the zoom
 * drop-down at the Zoombox. A preview resize refits the Zoombox to its bounds.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace INPUT.Views.Dialogs;

public class NodeSettingsDialogResult
{
}

/// <summary>
/// Interaction logic for NodeSettingsDialog.xaml
/// </summary>
public partial class NodeSettingsDialog : NodeSettingsDialogBase
{
    public NodeSettingsDialog()
    {
        this.InitializeComponent();

        TogglePreview.SetBinding(ToggleButton.IsCheckedProperty,
            new Binding
            {
                Source = this,
                Path = new PropertyPath(IncludeThisNodeInPreviewProperty),
            });

        this.ZoomDropDown.Target = this.Zoombox;
    }

    /// <summary>
    /// Animation is turned off during FitToBounds, and the finally block restores it even if the
    /// fit throws.
    /// </summary>
    private void PreviewImageElement_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Zoombox.IsAnimated breaks this method.
        try
        {
            Zoombox.IsAnimated = false;
            Zoombox.FitToBounds();
        }
        finally
        {
            Zoombox.IsAnimated = true;
        }
    }
}
