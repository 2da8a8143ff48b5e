/*
 * Code-behind for the lightboard view that only loads its XAML.
 */
using System.Windows.Controls;

namespace INPUT.Views.VfrLightboard;

public partial class VfrLightboardView
{
    public VfrLightboardView()
    {
        InitializeComponent();
    }
}
