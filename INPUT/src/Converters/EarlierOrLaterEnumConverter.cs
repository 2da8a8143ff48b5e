/*
 * Maps the EarlierOrLater choice to a bool, where Later is true and any other value is false.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public partial class EarlierOrLaterEnumConverter : IValueConverter
    {
        /// <summary>
        /// True for <see cref="INPUT.ViewModels.EarlierOrLater.Later"/>.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is INPUT.ViewModels.EarlierOrLater.Later;

        /// <summary>
        /// Only true maps back to Later. False, null or any other value gives Earlier, so an enum
        /// member other than Later comes back as Earlier after a round trip.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is true ? INPUT.ViewModels.EarlierOrLater.Later : INPUT.ViewModels.EarlierOrLater.Earlier;
    }
}
