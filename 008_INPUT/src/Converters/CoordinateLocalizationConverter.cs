using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using INPUT.Lib;
using INPUT.Properties;

namespace INPUT.Converters
{
    public partial class CoordinateLocalizationConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once per process on first use, so the service must be registered before any
        /// instance converts.
        /// </summary>
        private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotImplementedException();
    }
}
