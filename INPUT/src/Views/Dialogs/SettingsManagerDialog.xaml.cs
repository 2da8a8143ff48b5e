namespace INPUT.Views.Dialogs;

/// <summary>
/// SettingsManagerDialog.xaml interaction logic
/// </summary>
public partial class SettingsManagerDialog
{
    /// <summary>
    /// Layout is entirely in XAML; no code-behind logic.
    /// </summary>
    public SettingsManagerDialog()
    {
        InitializeComponent();
    }
}
