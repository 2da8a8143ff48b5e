/*
 * Looks up a localised title by appending _Title to the bound value's text and parsing the result
 * as a LocalizationKey, so Latitude becomes Latitude_Title. Without such a key it shows the
 * value's text, or an empty string for null.
 */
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
        /// This is resolved once, when the type is initialised, and is shared by all instances.
        /// </summary>
        private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();
        /// <summary>
        /// Shows a coordinate name (Latitude, Longitude) in the user's language; other values as they are.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is not null && Enum.TryParse<LocalizationKey>($"{value}_Title", out var key)
                ? Localizer[key]
                : value?.ToString() ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotImplementedException();
    }
}
