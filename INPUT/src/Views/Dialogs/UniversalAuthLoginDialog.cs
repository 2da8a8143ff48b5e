namespace INPUT.Views.Dialogs;

/// <summary>
/// UniversalAuthLoginDialog.xaml interaction logic
/// </summary>
public partial class UniversalAuthLoginDialog
{
    /// <summary>
    /// Layout is entirely in XAML; no code-behind logic.
    /// </summary>
    public UniversalAuthLoginDialog()
    {
        InitializeComponent();
    }
}
