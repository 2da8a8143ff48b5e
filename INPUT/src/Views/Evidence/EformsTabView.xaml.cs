/*
 * Code-behind for the EformsTabView control; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace INPUT.Views.Evidence;

public partial class EformsTabView : UserControl
{
    public EformsTabView()
    {
        InitializeComponent();
    }
}
