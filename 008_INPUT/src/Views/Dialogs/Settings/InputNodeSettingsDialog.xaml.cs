using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using INPUT.Converters;
using INPUT.ViewModels.Dialogs.Settings;

namespace INPUT.Views.Dialogs.Settings;

public partial class InputNodeSettingsDialog : UserControl
{
    private InputNodeSettingsViewModel? ViewModel => this.DataContext as InputNodeSettingsViewModel;

    public InputNodeSettingsDialog()
    {
        this.InitializeComponent();

        // Registered on this control so the routed reset command raised inside the dialog bubbles
        // up to this handler.
        this.CommandBindings.Add(new(Mapping.GpsPicker.LocationReset, OnLocationReset));
    }

    private void OnLocationReset(object sender, ExecutedRoutedEventArgs e)
    {
        // Does nothing until a matching view model is attached as DataContext.
        if (this.ViewModel is null)
            return;

        this.ViewModel.MapViewModel.ResetLocation();
    }
}

public class InputNodeSelectedTabConverter : MarkupValueConverter
{
}
