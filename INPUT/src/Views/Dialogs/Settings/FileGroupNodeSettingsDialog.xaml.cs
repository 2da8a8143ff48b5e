using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using INPUT.ViewModels.Nodes;

using INPUT.Converters;
using INPUT.ViewModels.Dialogs.Settings;

namespace INPUT.Views.Dialogs.Settings;

public partial class FileGroupNodeSettingsDialog : UserControl
{
    /// <summary>
    /// Null when the DataContext is unset or of another type, so handlers must check before use.
    /// </summary>
    private FileGroupNodeSettingsViewModel? ViewModel => this.DataContext as FileGroupNodeSettingsViewModel;

    public FileGroupNodeSettingsDialog()
    {
        this.InitializeComponent();

        // Binding at the control level lets the routed reset command from the map picker inside
        // this dialog reach this handler.
        this.CommandBindings.Add(new(Mapping.GpsPicker.LocationReset, OnLocationReset));
    }

    private void OnLocationReset(object sender, ExecutedRoutedEventArgs e)
    {
        // The reset is ignored while no matching view model is attached.
        if (this.ViewModel is null)
            return;

        this.ViewModel.MapViewModel.ResetLocation();
    }
}

public class FileGroupSelectedTabConverter : MarkupValueConverter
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
