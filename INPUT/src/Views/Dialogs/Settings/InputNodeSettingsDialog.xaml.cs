using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using INPUT.ViewModels.Nodes;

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
    /// <summary>
    /// True when the view model's selected tab is the tab named by the parameter.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is NodeSettingsTab selected && Enum.TryParse(parameter?.ToString(), out NodeSettingsTab tab) && selected == tab;

    /// <summary>
    /// Selecting a tab makes it the view model's selected tab; deselecting leaves it unchanged.
    /// </summary>
    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => value is true && Enum.TryParse(parameter?.ToString(), out NodeSettingsTab tab) ? tab : Binding.DoNothing;
}
