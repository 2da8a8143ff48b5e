using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class EarlierOrLaterEnumConverter : IValueConverter
    {
    }
}
