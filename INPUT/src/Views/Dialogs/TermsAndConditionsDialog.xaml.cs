namespace INPUT.Views.Dialogs;

/// <summary>
/// TermsAndConditionsDialog.xaml interaction logic
/// </summary>
public partial class TermsAndConditionsDialog
{
    /// <summary>
    /// Layout is entirely in XAML; no code-behind logic.
    /// </summary>
    public TermsAndConditionsDialog()
    {
        InitializeComponent();
    }
}
