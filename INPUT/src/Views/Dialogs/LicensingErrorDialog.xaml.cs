using System.Windows;
using System.Windows.Controls;
using INPUT.Services;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for LicensingErrorDialog.xaml.
/// </summary>
public partial class LicensingErrorDialog : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LicensingErrorDialog"/> class.
    /// </summary>
    public LicensingErrorDialog()
    {
        // InitializeComponent builds the grid from the XAML; this view holds no logic of its own.
        this.InitializeComponent();
    }
}
