using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(Visibility), typeof(int))]
    public partial class FormatCountToVisibilityConverter : MarkupValueConverter
    {
    }
}
