using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for <see cref="EditImageDialog"/>.
/// </summary>
public partial class EditImageDialog : UserControl
{
    /// <summary>
    /// Constructs a new instance of the <see cref="EditImageDialog"/>.
    /// </summary>
    public EditImageDialog()
    {
        InitializeComponent();

        // Runs on every DataContext change, so each new view model receives this dialog's editor
        // instance.
        DataContextChanged += EditImageDialog_DataContextChanged;
    }

    /// <summary>
    /// The cast requires the DataContext to be an EditImageViewModel; any other type throws here.
    /// </summary>
    private void EditImageDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ((EditImageViewModel)DataContext).ImageEditorUI = ImageEditorUI;
    }
}
