using System.Windows;
using System.Windows.Controls;
using INPUT.Services;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for InputSelectionDialog.xaml.
/// </summary>
public partial class InputSelectionDialog : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InputSelectionDialog"/> class.
    /// </summary>
    public InputSelectionDialog()
    {
        // InitializeComponent builds the grid from the XAML; this view holds no logic of its own.
        this.InitializeComponent();
    }
}
