/*
 * Preview dialog for an annotation filter that, on load, fits the zoom box to its content with
 * animation off, then turns animation back on.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Interaction logic for AnnotationFilterPreviewDialogView.xaml
/// </summary>
public partial class AnnotationFilterPreviewDialogView : UserControl
{
    public AnnotationFilterPreviewDialogView()
    {
        InitializeComponent();
        Loaded += (s, e) =>
        {
            Zoombox.IsAnimated = false;
            Zoombox.FitToBounds();
            Zoombox.IsAnimated = true;
        };
    }
}
