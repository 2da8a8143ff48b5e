/*
 * Code-behind that only loads this control's XAML-defined layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class DistortionPreviewDialog : UserControl
{
    public DistortionPreviewDialog()
    {
        InitializeComponent();
    }
}
