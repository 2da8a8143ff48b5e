using System.Windows;
using System.Windows.Markup;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public class LibColorToSystemColorConverter : MarkupValueConverter
{
}
