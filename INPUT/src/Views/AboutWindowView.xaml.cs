namespace INPUT.Views;

/// <summary>
/// The about window: version, copyright and the open-source licences, shown with an AboutWindowViewModel.
/// </summary>
public partial class AboutWindowView
{
    public AboutWindowView()
    {
        InitializeComponent();
    }
}
