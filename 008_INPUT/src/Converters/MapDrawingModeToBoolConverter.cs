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
}
