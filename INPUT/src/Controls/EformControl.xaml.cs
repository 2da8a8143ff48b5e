/*
 * Code-behind that only loads the control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace INPUT.Controls;

public partial class EformControl : UserControl
{
    public EformControl()
    {
        InitializeComponent();
    }
}
