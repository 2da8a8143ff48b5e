/*
 * Code-behind for the map layers tab that lets the user leave the current drawing tool, either
 * with Escape or by pressing the already-checked tool button again. Both paths set the canvas mode
 * to None and mark the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace INPUT.Views.Mapping;

/// <summary>
/// MapLayersTabView.xaml 的交互逻辑
/// </summary>
public partial class MapLayersTabView : UserControl
{
    public MapLayersTabView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Escape leaves the drawing tool, as pressing the checked tool button again does.
    /// </summary>
    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape && DataContext is ViewModels.Mapping.ProjectMap.ProjectMapViewModel vm)
        {
            vm.MapCanvasViewModel.Mode = ProjectMap.AddDrawingMode.None;
            e.Handled = true;
        }
    }

    private void OnToolButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is RadioButton rbtn)
        {
            // IsChecked is read at button-down, before a click could change it. So only a press on
            // the tool that is already active turns drawing off.
            if (DataContext is ViewModels.Mapping.ProjectMap.ProjectMapViewModel vm &&
                rbtn.IsChecked is true)
            {
                vm.MapCanvasViewModel.Mode = ProjectMap.AddDrawingMode.None;
                e.Handled = true;
            }
        }
    }
}
