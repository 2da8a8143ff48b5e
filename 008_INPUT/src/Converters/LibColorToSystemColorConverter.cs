using System.Windows;
using System.Windows.Markup;
using INPUT.Common.Extensions;
using INPUT.Lib.Common.Extensions;

namespace INPUT.Converters;

public class LibColorToSystemColorConverter : MarkupValueConverter
{
}
