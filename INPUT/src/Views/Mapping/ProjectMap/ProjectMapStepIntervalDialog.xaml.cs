using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using INPUT.Utilities;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Interaction logic for ProjectMapStepIntervalDialog.xaml
/// </summary>
public partial class ProjectMapStepIntervalDialog : UserControl
{
    public ProjectMapStepIntervalDialog()
    {
        InitializeComponent();
        Loaded += StepIntervalDialog_Loaded;
    }

    private void StepIntervalDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribe first so reloading the control never adds another Opened handler.
        Loaded -= StepIntervalDialog_Loaded;
        
        var popup = VisualTreeHelpers.FindAncestor<Popup>(this);
        if (popup != null)
        {
            // Focus waits until the popup opens; before that the text box cannot take focus. Runs
            // on every opening.
            popup.Opened += (_, _) => TrySetFocus();
            return;
        }
        
        // Not hosted in a popup, so focus right away
        TrySetFocus();
    }

    /// <summary>
    /// With no radio button checked, the tuple default has a null Item2, so FramesTextBox is used.
    /// </summary>
    private void TrySetFocus()
    {
        // Focus the textbox associated with the selected radio button
        var selectedTextBox = new[] { (FramesRadioButton, FramesTextBox), (TimeRadioButton, TimeTextBox), (KeyFramesRadioButton, KeyFramesTextBox) }
            .FirstOrDefault(x => x.Item1.IsChecked == true).Item2 ?? FramesTextBox;
        selectedTextBox.Focus();
    }
}
