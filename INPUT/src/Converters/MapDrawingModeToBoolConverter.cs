using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace INPUT.Converters;

public class MapDrawingModeToBoolConverter : IValueConverter
{
    public MapDrawingModeToBoolConverter()
        : base()
    { }

    /// <summary>
    /// True when the drawing mode is the one named by the parameter.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is INPUT.Views.Mapping.ProjectMap.AddDrawingMode mode && parameter is not null
            && string.Equals(mode.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The checked button sets its mode; the buttons that uncheck leave it (the tab view and Escape switch drawing off).
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        value is true && parameter is not null && Enum.TryParse<INPUT.Views.Mapping.ProjectMap.AddDrawingMode>(parameter.ToString(), true, out var mode)
            ? mode
            : Binding.DoNothing;
}
