/*
 * Code-behind for a WPF window that only loads its XAML-defined content.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class CaptureWindow : Window
{
    public CaptureWindow()
    {
        InitializeComponent();
    }

    
}
