/*
 * Changes a bound value's type with Convert.ChangeType and the invariant culture, and a Type
 * passed as the parameter overrides the binding's target type.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace INPUT.Converters
{
    public class ConvertValueConverter : MarkupValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return System.Convert.ChangeType(value, parameter is Type p ? p : targetType,
                    CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any failure leaves the target property's current value unchanged.
                return Binding.DoNothing;
            }
        }
    }
}
